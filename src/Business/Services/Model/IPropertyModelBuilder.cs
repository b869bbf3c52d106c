/*
 * Matching property handler that builds a property model from platform property data and reports
 * the property type it produces.
 */
using EPiServer.Core;
using Lanvodex.Translation.Core.Business.Services.Model.Properties;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Model;

public interface IPropertyModelBuilder : IPropertyMatcher
{
    PropertyModel Build(PropertyData propertyData);
    PropertyType GetPropertyType();
}

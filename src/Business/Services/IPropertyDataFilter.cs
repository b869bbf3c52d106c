/*
 * Decides whether a property value matches a content model type; Force returns a flag that takes
 * no input.
 */
using EPiServer.Core;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services;

public interface IPropertyDataFilter
{
    bool Match(ContentModelType contentModelType, PropertyData propertyData);
    bool Force();
}

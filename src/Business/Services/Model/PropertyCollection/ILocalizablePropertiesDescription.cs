/*
 * Describes localizable properties. It picks an updateable model builder for a property by data
 * type, definition type and name, and exposes the property filter to apply.
 */
using System;
using EPiServer.Core;

namespace Lanvodex.Translation.Core.Business.Services.Model.PropertyCollection;

public interface ILocalizablePropertiesDescription
{
    IUpdateablePropertyModelBuilder GetModelBuilder(
        PropertyDataType propertyDataType,
        Type propertyDefinitionType,
        string propertyName);

    IPropertyDataFilter Filter { get; }
}

/*
 * Turns long-string properties whose definition type derives from PropertyLongString into
 * String-typed PropertyModel objects. On update, the model value is handed back unchanged.
 */
using EPiServer.Core;
using EPiServer.SpecializedProperties;
using Lanvodex.Translation.Core.Models;
using System;

namespace Lanvodex.Translation.Core.Business.Services.Model.Properties.Builder;

public class CustomLongStringModelBuilder : IUpdateablePropertyModelBuilder
{
    /// <summary>
    /// Returns the stored value as is, or null when model itself is null; valueType is not used.
    /// </summary>
    public object Apply(PropertyModel model, Type valueType)
    {
        return model?.Value;
    }

    public bool Matches(PropertyDataType propertyDataType, Type propertyDefinitionType, string propertyName)
    {
        // IsSubclassOf excludes PropertyLongString itself, so only derived types match; content
        // areas, link collections and XHTML strings are ruled out even when derived.
        return propertyDataType == PropertyDataType.LongString &&
               propertyDefinitionType.IsSubclassOf(typeof(PropertyLongString)) &&
               !typeof(PropertyContentArea).IsAssignableFrom(propertyDefinitionType) &&
               !typeof(PropertyLinkCollection).IsAssignableFrom(propertyDefinitionType) &&
               !typeof(PropertyXhtmlString).IsAssignableFrom(propertyDefinitionType);
    }

    public PropertyModel Build(PropertyData propertyData)
    {
        // The property's string form is used, and blank or whitespace-only text becomes null, so "
        // " yields a null Value.
        var strValue = propertyData.ToString();

        return new PropertyModel(GetPropertyType())
        {
            Name = propertyData.Name,
            Type = Enum.GetName(typeof(PropertyDataType), propertyData.Type),
            Value = string.IsNullOrWhiteSpace(strValue) ? null : strValue
        };
    }

    public PropertyType GetPropertyType()
    {
        return PropertyType.String;
    }
}

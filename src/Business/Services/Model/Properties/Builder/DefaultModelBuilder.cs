/*
 * Builds a fallback PropertyModel of Unknown type holding the property's value as text, for any
 * property that is not a block.
 */
using EPiServer.Core;
using Lanvodex.Translation.Core.Models;
using System;

namespace Lanvodex.Translation.Core.Business.Services.Model.Properties.Builder;

public class DefaultModelBuilder : IPropertyModelBuilder
{
    public bool Matches(PropertyDataType propertyDataType, Type propertyDefinitionType, string propertyName)
    {
        // Matches every data type except Block, whatever the definition type or name.
        return propertyDataType != PropertyDataType.Block;
    }

    public PropertyModel Build(PropertyData propertyData)
    {
        return new PropertyModel(PropertyType.Unknown)
        {
            Name = propertyData.Name,
            Type = Enum.GetName(typeof(PropertyDataType), propertyData.Type),
            Value = propertyData.Value?.ToString()
        };
    }

    public PropertyType GetPropertyType()
    {
        return PropertyType.Unknown;
    }
}

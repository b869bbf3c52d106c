/*
 * Converts plain string, long string and URL properties to a String PropertyModel using the
 * property's string form. Apply returns the model value unchanged.
 */
using System;
using EPiServer.Core;
using EPiServer.SpecializedProperties;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Model.Properties.Builder
{
    public class StringModelBuilder : IUpdateablePropertyModelBuilder
    {
        public object Apply(PropertyModel model, Type valueType)
        {
            return model?.Value;
        }

        /// <summary>
        /// Each data type is paired with specific definition types: String with PropertyString or
        /// PropertyUrl, and LongString with PropertyLongString. Any other pairing does not match.
        /// </summary>
        public bool Matches(PropertyDataType propertyDataType, Type propertyDefinitionType, string propertyName) =>
            (propertyDataType == PropertyDataType.String && typeof(PropertyString) == propertyDefinitionType) ||
            (propertyDataType == PropertyDataType.LongString && typeof(PropertyLongString) == propertyDefinitionType) ||
            (propertyDataType == PropertyDataType.String && typeof(PropertyUrl) == propertyDefinitionType);

        public PropertyModel Build(PropertyData propertyData)
        {
            // Reads propertyData.ToString() rather than Value, so the text comes from the
            // property's own string conversion.
            var value = propertyData.ToString();
            // Empty or whitespace text is stored as null.
            return new PropertyModel(GetPropertyType())
            {
                Name = propertyData.Name,
                Type = Enum.GetName(typeof(PropertyDataType), propertyData.Type),
                Value = string.IsNullOrWhiteSpace(value) ? null : value,
            };
        }

        public PropertyType GetPropertyType() => PropertyType.String;
    }
}

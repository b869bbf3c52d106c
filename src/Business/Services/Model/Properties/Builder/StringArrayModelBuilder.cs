/*
 * Passes string-array properties through unchanged in both directions.
 */
using System;
using EPiServer.Core;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Model.Properties.Builder
{
    public class StringArrayModelBuilder : IUpdateablePropertyModelBuilder
    {
        public object Apply(PropertyModel model, Type valueType)
        {
            // A null model returns null instead of throwing.
            return model?.Value;
        }

        /// <summary>
        /// Matches String or LongString data only when the definition type is exactly string[].
        /// </summary>
        public bool Matches(PropertyDataType propertyDataType, Type propertyDefinitionType, string propertyName) =>
            (propertyDataType == PropertyDataType.String || propertyDataType == PropertyDataType.LongString) && propertyDefinitionType == typeof(string[]);

        /// <summary>
        /// Value is the raw property value, with no conversion.
        /// </summary>
        public PropertyModel Build(PropertyData propertyData)
        {
            return new PropertyModel(GetPropertyType())
            {
                Name = propertyData.Name,
                Type = Enum.GetName(typeof(PropertyDataType), propertyData.Type),
                Value = propertyData.Value,
            };
        }
        
        public PropertyType GetPropertyType() => PropertyType.StringArray;
    }
}

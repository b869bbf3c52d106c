/*
 * Converts number properties to and from PropertyModel. Build reads the Number of a
 * PropertyNumber, and Apply passes the model value back unchanged.
 */
using System;
using EPiServer.Core;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Model.Properties.Builder
{
    public class NumberModelBuilder : IUpdateablePropertyModelBuilder
    {
        /// <summary>
        /// Requires both the Number data type and exactly PropertyNumber as the definition type, so
        /// subclasses of PropertyNumber do not match.
        /// </summary>
        public bool Matches(PropertyDataType propertyDataType, Type propertyDefinitionType, string propertyName) => propertyDataType == PropertyDataType.Number && typeof(PropertyNumber) == propertyDefinitionType;

        public object Apply(PropertyModel model, Type valueType)
        {
            return model.Value;
        }
        
        public PropertyModel Build(PropertyData propertyData)
        {
            // If the property is not a PropertyNumber, the cast gives null and Value is null.
            var numberProperty = propertyData as PropertyNumber;

            return new PropertyModel(GetPropertyType())
            {
                Name = propertyData.Name,
                Type = Enum.GetName(typeof(PropertyDataType), propertyData.Type),
                Value = numberProperty?.Number,
            };
        }

        public PropertyType GetPropertyType() => PropertyType.Number;
    }
}

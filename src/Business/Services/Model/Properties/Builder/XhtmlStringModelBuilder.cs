/*
 * Exports rich-text properties as rendered HTML and rebuilds an XhtmlString from imported text.
 */
using System;
using EPiServer.Core;
using EPiServer.SpecializedProperties;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Model.Properties.Builder
{
    public class XhtmlStringModelBuilder : IUpdateablePropertyModelBuilder
    {
        public object Apply(PropertyModel model, Type valueType)
        {
            if (model?.Value == null)
            {
                return null;
            }
            // The string form of any non-null value is wrapped in a new XhtmlString, and a null
            // value clears the property.
            return new XhtmlString(model.Value.ToString());
        }

        /// <summary>
        /// String or LongString data match only when the definition type is exactly
        /// PropertyXhtmlString.
        /// </summary>
        public bool Matches(PropertyDataType propertyDataType, Type propertyDefinitionType, string propertyName) =>
            (propertyDataType == PropertyDataType.String || propertyDataType == PropertyDataType.LongString) && typeof(PropertyXhtmlString) == propertyDefinitionType;

        public PropertyModel Build(PropertyData propertyData)
        {
            // Uses ToHtmlString, where the editor variant uses ToEditString. A value that is not
            // an XhtmlString, or whitespace-only output, gives null.
            var value = (propertyData.Value as XhtmlString)?.ToHtmlString();
            return new PropertyModel(GetPropertyType())
            {
                Name = propertyData.Name,
                Type = Enum.GetName(typeof(PropertyDataType), propertyData.Type),
                Value = string.IsNullOrWhiteSpace(value) ? null : value,
            };
        }

        public PropertyType GetPropertyType() => PropertyType.XhtmlString;
    }
}

/*
 * Exports rich-text properties in their editor form and rebuilds an XhtmlString from the imported
 * text.
 */
using System;
using EPiServer.Core;
using EPiServer.SpecializedProperties;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Model.Properties.Builder
{
    public class XhtmlStringEditorRenderingModelBuilder : IUpdateablePropertyModelBuilder
    {
        public object Apply(PropertyModel model, Type valueType)
        {
            if (model?.Value == null)
            {
                return null;
            }
            // A non-null value is wrapped as a new XhtmlString built from its string form, while
            // null stays null.
            return new XhtmlString(model.Value.ToString());
        }

        /// <summary>
        /// Uses the same match condition as XhtmlStringModelBuilder; the two builders differ only
        /// in Build.
        /// </summary>
        public bool Matches(PropertyDataType propertyDataType, Type propertyDefinitionType, string propertyName) =>
            (propertyDataType == PropertyDataType.String || 
             propertyDataType == PropertyDataType.LongString) && 
            typeof(PropertyXhtmlString) == propertyDefinitionType;

        public PropertyModel Build(PropertyData propertyData)
        {
            // ToEditString gives the editing representation. A value that is not an XhtmlString,
            // or whitespace-only output, gives null.
            var value = (propertyData.Value as XhtmlString)?.ToEditString();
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

using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer;
using EPiServer.Core;
using EPiServer.SpecializedProperties;
using Lanvodex.Translation.Core.Business.Adapters;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Model.Properties.Builder
{
    /// <summary>
    /// Exports a content area as numbered reference models of its items, named "[Area]ItemName",
    /// and rebuilds the area from those references on import.
    /// </summary>
    public class ContentAreaModelBuilder : BaseReferenceModelBuilder, IUpdateablePropertyModelBuilder
    {
        public ContentAreaModelBuilder(IContentLoader contentLoader, IContentModelTypeService contentModelTypeService, IAdapterFactory adapterFactory) : base(
            contentLoader, contentModelTypeService, adapterFactory)
        {
        }

        public bool Matches(PropertyDataType propertyDataType, Type propertyDefinitionType, string propertyName) =>
            propertyDataType == PropertyDataType.LongString && typeof(PropertyContentArea).IsAssignableFrom(propertyDefinitionType);

        /// <summary>
        /// Each item value is parsed with ContentReference.Parse; a value that is not a dictionary
        /// gives an empty area.
        /// </summary>
        public object Apply(PropertyModel model, Type valueType)
        {
            var contentArea = new ContentArea();
            var items = (model.Value as IDictionary<string, PropertyModel>)?.Values ?? Enumerable.Empty<PropertyModel>();
            foreach (var item in items)
            {
                contentArea.Items.Add(new ContentAreaItem { ContentLink = ContentReference.Parse(item.Value.ToString()) });
            }

            return contentArea;
        }

        public PropertyModel Build(PropertyData propertyData)
        {
            // Items whose content cannot be loaded are dropped; the numbering keeps their place.
            var index = 1;
            var items = ((propertyData.Value as ContentArea)?.Items ?? Enumerable.Empty<ContentAreaItem>())
                .Select(item => (Key: $"item{index++}", Model: GetModel(propertyData.Name, item.ContentLink)))
                .Where(x => x.Model != null)
                .ToDictionary(x => x.Key, x => x.Model);
            return new PropertyModel(GetPropertyType())
            {
                Name = propertyData.Name,
                Type = Enum.GetName(typeof(PropertyDataType), propertyData.Type),
                Value = items
            };
        }

        public PropertyType GetPropertyType() => PropertyType.ContentArea;
    }
}

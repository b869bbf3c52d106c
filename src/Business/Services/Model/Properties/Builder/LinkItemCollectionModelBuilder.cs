/*
 * Maps each link of a link collection to a model with href, text, title, target and attributes,
 * and maps the models back to a new collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Core;
using EPiServer.SpecializedProperties;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Model.Properties.Builder
{
    /// <summary>
    /// Exports a link collection as link models (written under "links") and rebuilds the collection
    /// from them on import.
    /// </summary>
    public class LinkItemCollectionModelBuilder : IUpdateablePropertyModelBuilder
    {
        /// <summary>
        /// Only long-string property data qualifies, and only if its definition type is
        /// PropertyLinkCollection or derives from it.
        /// </summary>
        public bool Matches(PropertyDataType propertyDataType, Type propertyDefinitionType, string propertyName) =>
            propertyDataType == PropertyDataType.LongString && typeof(PropertyLinkCollection).IsAssignableFrom(propertyDefinitionType);

        public object Apply(PropertyModel model, Type valueType)
        {
            // A value that is not a sequence of LinkItemModel yields null, not an empty
            // collection.
            var links = model.Value as IEnumerable<LinkItemModel>;
            // A link model with no attributes gets an empty dictionary, so every rebuilt link has
            // a non-null Attributes.
            return links == null ? null : new LinkItemCollection(links.Select(link => new LinkItem
            {
                Href = link.Href,
                Text = link.Text,
                Title = link.Title,
                Target = link.Target,
                Attributes = link.Attributes ?? new Dictionary<string, string>()
            }));
        }

        /// <summary>
        /// A value that is not a LinkItemCollection leaves Value null; each link's attributes are
        /// copied into a new dictionary, so the model does not share the link's dictionary.
        /// </summary>
        public PropertyModel Build(PropertyData propertyData)
        {
            return new PropertyModel(GetPropertyType())
            {
                Name = propertyData.Name,
                Type = Enum.GetName(typeof(PropertyDataType), propertyData.Type),
                Value = (propertyData.Value as LinkItemCollection)?.Select(link => new LinkItemModel
                {
                    Href = link.Href,
                    Text = link.Text,
                    Title = link.Title,
                    Target = link.Target,
                    Attributes = link.Attributes == null ? null : new Dictionary<string, string>(link.Attributes)
                }).ToList()
            };
        }

        public PropertyType GetPropertyType() => PropertyType.LinkItemCollection;
    }
}

/*
 * Applies a posted content model's property entries onto a content item. Synthetic fields go
 * through their setter delegate. Every other entry is matched to a property by name, passed
 * through the localizable filter and converted by the first matching updateable builder. With the
 * shown PropertyData, writing Value on read-only content throws, so the content needs to be a
 * writable clone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Core;
using Lanvodex.Translation.Core.Business.Adapters;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Model.PropertyCollection.LocalizableProperty
{
    /// <summary>
    /// Writes the posted properties onto the content in place. Entries are matched to properties by
    /// name ignoring case (keys arrive camelCased); entries for properties that are missing, not
    /// localizable or without an updateable builder are skipped.
    /// </summary>
    public class LocalizablePropertiesApplier : IPropertyCollectionApplier
    {
        private readonly ILocalizablePropertiesDescription localizablePropertiesDescription;
        private readonly IContentModelTypeService contentModelTypeService;
        private readonly IAdapterFactory adapterFactory;

        public LocalizablePropertiesApplier(ILocalizablePropertiesDescription localizablePropertiesDescription,
            IContentModelTypeService contentModelTypeService, IAdapterFactory adapterFactory)
        {
            this.localizablePropertiesDescription = localizablePropertiesDescription;
            this.contentModelTypeService = contentModelTypeService;
            this.adapterFactory = adapterFactory;
        }

        public void Apply(IContent content, ContentModel model, IContent defaultContent)
        {
            var contentModelType = contentModelTypeService.GetContentModelType(adapterFactory.ObjectAdapter(content).GetOriginalType());
            // The case-insensitive comparer lets a camelCased key such as "name" find a synthetic
            // field named "Name"; two synthetic names differing only by case would make
            // ToDictionary throw.
            var syntheticProperties = LocalizationHelper.GetSyntheticProperties(contentModelType)
                .ToDictionary(x => x.Name, StringComparer.InvariantCultureIgnoreCase);
            // Each read of Filter builds a new filter and calls the content type service accessor,
            // so it is read once per call.
            var filter = localizablePropertiesDescription.Filter;

            // A null Properties dictionary applies nothing.
            foreach (var entry in model.Properties ?? new Dictionary<string, PropertyModel>())
            {
                // Synthetic entries (e.g. the content name) fall back to defaultContent on a null value.
                if (syntheticProperties.TryGetValue(entry.Key, out var syntheticProperty))
                {
                    syntheticProperty.SetValueFunc(content, entry.Value?.Value, defaultContent);
                    continue;
                }

                // On a name clash ignoring case, the first property in collection order is used.
                var propertyData = content.Property.FirstOrDefault(x => string.Equals(x.Name, entry.Key, StringComparison.InvariantCultureIgnoreCase));
                if (entry.Value == null || propertyData == null || !filter.Match(contentModelType, propertyData))
                {
                    continue;
                }

                var builder = localizablePropertiesDescription.GetModelBuilder(propertyData.Type, propertyData.GetType(), propertyData.Name);
                if (builder != null)
                {
                    // The builder result goes through the PropertyData setter, which converts it
                    // again to PropertyValueType.
                    propertyData.Value = builder.Apply(entry.Value, propertyData.PropertyValueType);
                }
            }
        }
    }
}

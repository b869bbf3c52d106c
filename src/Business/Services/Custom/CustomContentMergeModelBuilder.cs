/*
 * Chooses which model builder turns a piece of content into a tree model for custom content.
 * Content that is a page, a block, media or, when a catalog base type is available, catalog
 * content is rejected with null, so only other content reaches the builders. Folders go to the
 * folder builder and any other content goes to the custom content builder, with the locale passed
 * through unchanged. The explicit interface members route the generic builder calls to this same
 * logic.
 */
using EPiServer;
using EPiServer.Core;
using EPiServer.ServiceLocation;
using Lanvodex.Translation.Core.Business.Services.Model;
using Lanvodex.Translation.Core.Business.Services.Model.PropertyCollection;
using Lanvodex.Translation.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanvodex.Translation.Core.Business.Services.Custom
{
    /// <summary>
    /// Transforms content data into models depending on the instance type provided.
    /// </summary>
    [ServiceConfiguration(typeof(ICustomContentMergeModelBuilder), Lifecycle = ServiceInstanceScope.Transient)]
    public class CustomContentMergeModelBuilder : ICustomContentMergeModelBuilder
    {
        private readonly ICustomContentModelBuilder customContentSerializer;
        private readonly IFolderContentModelBuilder folderContentSerializer;
        private readonly ICatalogAssemblyProvider catalogAssemblyProvider;

        /// <summary>
        /// Initializes a new custom content merge model builder component.
        /// </summary>
        public CustomContentMergeModelBuilder(ICustomContentModelBuilder customContentSerializer,
                                              IFolderContentModelBuilder folderContentSerializer,
                                              ICatalogAssemblyProvider catalogAssemblyProvider)
        {
            this.customContentSerializer = customContentSerializer;
            this.folderContentSerializer = folderContentSerializer;
            this.catalogAssemblyProvider = catalogAssemblyProvider;
        }

        /// <summary>
        /// Builds a model depending on the instance type provided.
        /// </summary>
        public TreeContentModel Build(IContent content, IPropertyCollectionModelBuilder propertyCollectionModelBuilder)
        {
            // Delegates to the localized overload with a null locale.
            return Build(content, propertyCollectionModelBuilder, null);
        }

        /// <summary>
        /// Builds a model depending on the instance type provided.
        /// </summary>
        public TreeContentModel Build(IContent content, IPropertyCollectionModelBuilder propertyCollectionModelBuilder, string locale)
        {
            if (content == null)
            {
                return null;
            }

            // The capacity of four holds the three fixed base types plus the optional catalog base
            // type.
            var lockList = new HashSet<Type>(4)
            {
                typeof(PageData),
                typeof(BlockData),
                typeof(MediaData),
            };

            var catalogContentBaseType = catalogAssemblyProvider.GetCatalogBaseType();
            // When no catalog base type is available, catalog content is not excluded here.
            if (catalogContentBaseType != null)
            {
                lockList.Add(catalogContentBaseType);
            }

            // IsAssignableFrom also matches subclasses, so a derived page type is rejected as
            // well; the check uses the content's original model type rather than any runtime proxy
            // type.
            if (lockList.Any(type => type.IsAssignableFrom(content.GetOriginalType())))
            {
                return null;
            }

            IModelBuilder customContentBuilder = null;
            // Folders are tested before the general IContent case because a folder is also content
            // and would otherwise go to the custom builder.
            if (typeof(ContentFolder).IsAssignableFrom(content.GetOriginalType()))
            {
                customContentBuilder = folderContentSerializer;
            }
            else if (typeof(IContent).IsAssignableFrom(content.GetOriginalType()))
            {
                customContentBuilder = customContentSerializer;
            }
            else
            {
                return null; //Unhandled type
            }

            // If the chosen builder returns a model that isn't a TreeContentModel, the cast gives
            // null.
            return customContentBuilder.Build(content, propertyCollectionModelBuilder, locale) as TreeContentModel;
        }

        ContentModel IModelBuilder.Build(IContent contentData, IPropertyCollectionModelBuilder propertyCollectionModelBuilder)
        {
            return Build(contentData, propertyCollectionModelBuilder);
        }

        ContentModel IModelBuilder.Build(IContent contentData, IPropertyCollectionModelBuilder propertyCollectionModelBuilder, string locale)
        {
            return Build(contentData, propertyCollectionModelBuilder, locale);
        }
    }
}

/*
 * Builds a tree model for either a block or a content folder by dispatching to the matching
 * specialised builder, so block listings can show both kinds side by side. The choice depends on
 * the content's original type. Unsupported types and null content yield null instead of an
 * exception. The explicit interface members forward to the typed overloads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer;
using EPiServer.Core;
using EPiServer.ServiceLocation;
using Lanvodex.Translation.Core.Business.Services.Model;
using Lanvodex.Translation.Core.Business.Services.Model.PropertyCollection;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Block
{
    [ServiceConfiguration(typeof(IBlockContentMergeModelBuilder), Lifecycle = ServiceInstanceScope.Transient)]
    public class BlockContentMergeModelBuilder : IBlockContentMergeModelBuilder
    {
        private readonly IBlockContentModelBuilder blockContentSerializer;
        private readonly IFolderContentModelBuilder folderContentSerializer;

        public BlockContentMergeModelBuilder(
            IBlockContentModelBuilder blockContentSerializer,
            IFolderContentModelBuilder folderContentSerializer)
        {
            this.blockContentSerializer = blockContentSerializer;
            this.folderContentSerializer = folderContentSerializer;
        }

        public TreeContentModel Build(IContent content, IPropertyCollectionModelBuilder propertyCollectionModelBuilder)
        {
            return Build(content, propertyCollectionModelBuilder, null);
        }

        public TreeContentModel Build(IContent content, IPropertyCollectionModelBuilder propertyCollectionModelBuilder,
                               string locale)
        {
            if (content == null)
            {
                return null;
            }

            // Rebuilt on every call from the injected builders; each key is a base type, not an
            // exact type.
            Dictionary<Type, IModelBuilder> serializersMap =
                new Dictionary<Type, IModelBuilder>
                {
                    {typeof(BlockData), blockContentSerializer},
                    {typeof(ContentFolder), folderContentSerializer},
                };

            // IsAssignableFrom accepts subclasses, so a site-specific block class deriving from
            // BlockData selects the block builder; GetOriginalType makes the check run against the
            // content's own class.
            Type type = serializersMap.Keys.FirstOrDefault(key => key.IsAssignableFrom(content.GetOriginalType()));
            if (type == null)
            {
                return null;
            }

            // The as-cast turns a result that is not a TreeContentModel into null rather than
            // throwing.
            return serializersMap[type].Build(content, propertyCollectionModelBuilder, locale) as TreeContentModel;
        }

        ContentModel IModelBuilder.Build(IContent contentData, IPropertyCollectionModelBuilder propertyCollectionModelBuilder)
        {
            return Build(contentData, propertyCollectionModelBuilder);
        }

        ContentModel IModelBuilder.Build(IContent contentData, IPropertyCollectionModelBuilder propertyCollectionModelBuilder,
                                         string locale)
        {
            return Build(contentData, propertyCollectionModelBuilder, locale);
        }
    }
}

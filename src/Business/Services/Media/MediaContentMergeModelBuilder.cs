/*
 * Picks a builder for media files or content folders and returns its result as a TreeContentModel.
 * Build maps MediaData to the media builder and ContentFolder to the folder builder, then matches
 * the content's type against those two keys. It passes the content, the property collection
 * builder and the optional locale on to the chosen builder. Null content, or a type that matches
 * neither key, gives null. The explicit IModelBuilder members route to the same public overloads.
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

namespace Lanvodex.Translation.Core.Business.Services.Media
{
    [ServiceConfiguration(typeof(IMediaContentMergeModelBuilder), Lifecycle = ServiceInstanceScope.Transient)]
    public class MediaContentMergeModelBuilder : IMediaContentMergeModelBuilder
    {
        private readonly IMediaContentModelBuilder mediaContentSerializer;
        private readonly IFolderContentModelBuilder folderContentSerializer;

        public MediaContentMergeModelBuilder(IMediaContentModelBuilder mediaContentSerializer, IFolderContentModelBuilder folderContentSerializer)
        {
            this.mediaContentSerializer = mediaContentSerializer;
            this.folderContentSerializer = folderContentSerializer;
        }

        public TreeContentModel Build(IContent content, IPropertyCollectionModelBuilder propertyCollectionModelBuilder)
        {
            return Build(content, propertyCollectionModelBuilder, null);
        }

        public TreeContentModel Build(IContent content, IPropertyCollectionModelBuilder propertyCollectionModelBuilder, string locale)
        {
            if (content == null)
            {
                return null;
            }

            // The table is rebuilt on each call. Neither key class derives from the other, so at
            // most one key can match a given content type.
            var serializers = new Dictionary<Type, IModelBuilder>(2)
            {
                { typeof(MediaData), mediaContentSerializer },
                { typeof(ContentFolder), folderContentSerializer }
            };

            // Compares against the type from GetOriginalType rather than GetType. IsAssignableFrom
            // lets any class derived from MediaData or ContentFolder match its base key.
            var type = serializers.Keys.FirstOrDefault(key => key.IsAssignableFrom(content.GetOriginalType()));
            if (type == null)
            {
                return null;
            }

            // The as cast returns null if the chosen builder produces a ContentModel that is not a
            // TreeContentModel.
            return serializers[type].Build(content, propertyCollectionModelBuilder, locale) as TreeContentModel;
        }

        /// <summary>
        /// The explicit interface members return the TreeContentModel as its ContentModel base by
        /// calling the public overloads. The two-argument form ends up passing a null locale.
        /// </summary>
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

/*
 * Turns a content folder into a FolderModel. Both IModelBuilder entry points cast to ContentFolder
 * with as, so other content, like a null folder, yields a null model. A folder is first cloned to
 * a writable copy. Its name, original type, properties, links and child state are then copied into
 * a model that is always a non-localizable folder.
 */
using EPiServer;
using EPiServer.Core;
using EPiServer.DataAccess.Internal;
using EPiServer.ServiceLocation;
using EPiServer.Data.Entity;
using Lanvodex.Translation.Core.Business.Adapters;
using Lanvodex.Translation.Core.Business.Exceptions;
using Lanvodex.Translation.Core.Business.Services.Model;
using Lanvodex.Translation.Core.Business.Services.Model.PropertyCollection;
using Lanvodex.Translation.Core.Models;
using System.Linq;

namespace Lanvodex.Translation.Core.Business.Services
{
    [ServiceConfiguration(typeof(IFolderContentModelBuilder))]
    public class FolderContentModelBuilder : IFolderContentModelBuilder
    {
        private readonly IAdapterFactory adapterFactory;

        private readonly IContentLoader contentLoader;

        public FolderContentModelBuilder(IAdapterFactory adapterFactory, IContentLoader contentLoader)
        {
            this.adapterFactory = adapterFactory;
            this.contentLoader = contentLoader;
        }

        public FolderModel Build(ContentFolder content, IPropertyCollectionModelBuilder propertyCollectionModelBuilder)
        {
            return Build(content, propertyCollectionModelBuilder, null);
        }

        public FolderModel Build(ContentFolder content, IPropertyCollectionModelBuilder propertyCollectionModelBuilder,
                                 string locale)
        {
            if (content == null)
            {
                return null;
            }

            // The cast to IReadOnly<ContentFolder> is direct; a null clone raises
            // ContentIsNotWritableException.
            var writableContent = ((IReadOnly<ContentFolder>)content).CreateWritableClone();
            if (writableContent == null)
            {
                throw new ContentIsNotWritableException(content);
            }

            return BuildFolderModel(writableContent, propertyCollectionModelBuilder, locale);
        }

        ContentModel IModelBuilder.Build(IContent contentData,
            IPropertyCollectionModelBuilder propertyCollectionModelBuilder)
        {
            return Build(contentData as ContentFolder, propertyCollectionModelBuilder);
        }

        ContentModel IModelBuilder.Build(IContent contentData,
            IPropertyCollectionModelBuilder propertyCollectionModelBuilder, string locale)
        {
            return Build(contentData as ContentFolder, propertyCollectionModelBuilder, locale);
        }

        private FolderModel BuildFolderModel(IContent content,
                                             IPropertyCollectionModelBuilder propertyCollectionModelBuilder,
                                             string locale)
        {
            // The adapter supplies the original type, whose full name is stored as Type.
            var adapter = adapterFactory.ObjectAdapter(content);
            // HasChildren loads the children with loader options resolved from the locale and only
            // checks whether any exist. The locale is null when reached through the two-argument
            // Build.
            return new FolderModel
            {
                Name = content.Name,
                Type = adapter.GetOriginalType().FullName,
                Properties = propertyCollectionModelBuilder.BuildAllPropertyModels(ContentModelType.Folder, content),
                Id = content.ContentLink.ToString(),
                ParentId = content.ParentLink.ToString(),
                HasChildren = contentLoader.GetChildren<IContent>(content.ContentLink, ModelBuilderHelper.ResolveLoaderOptions(locale)).Any(),
                ContentTypeId = content.ContentTypeID,
                IsFolder = true,
                IsLocalizable = false
            };
        }
    }
}

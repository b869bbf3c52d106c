/*
 * Turns media content into a MediaModel for the tree, following the same steps as the custom
 * content builder but requiring the writable clone to be MediaData. The status and saved time are
 * first taken from the media item itself. When the reference has no version part, they are
 * replaced by those of the common draft for the requested locale, if one exists. Publish dates
 * come from the media item, and the localizable flag depends on whether any localizable property
 * models can be built.
 */
using EPiServer;
using EPiServer.Core;
using EPiServer.ServiceLocation;
using Lanvodex.Translation.Core.Business.Adapters;
using Lanvodex.Translation.Core.Business.Exceptions;
using Lanvodex.Translation.Core.Business.Services.Model;
using Lanvodex.Translation.Core.Business.Services.Model.PropertyCollection;
using Lanvodex.Translation.Core.Models;
using EPiServer.Data.Entity;
using System;
using System.Linq;

namespace Lanvodex.Translation.Core.Business.Services.Media
{
    /// <summary>
    /// Transforms content data into <see cref="MediaModel"/>
    /// </summary>
    [ServiceConfiguration(typeof(IMediaContentModelBuilder), Lifecycle = ServiceInstanceScope.Transient)]
    public class MediaContentModelBuilder : IMediaContentModelBuilder
    {
        private readonly IAdapterFactory adapterFactory;
        private readonly IContentLoader contentLoader;
        private readonly IPropertyCollectionModelBuilderFactory propertyCollectionModelBuilderFactory;
        private readonly IContentVersionRepository contentVersionRepository;

        /// <summary>
        /// Initializes a new custom media model builder component.
        /// </summary>
        public MediaContentModelBuilder(IAdapterFactory adapterFactory,
            IContentLoader contentLoader,
            IPropertyCollectionModelBuilderFactory propertyCollectionModelBuilderFactory, IContentVersionRepository contentVersionRepository)
        {
            this.adapterFactory = adapterFactory;
            this.contentLoader = contentLoader;
            this.propertyCollectionModelBuilderFactory = propertyCollectionModelBuilderFactory;
            this.contentVersionRepository = contentVersionRepository;
        }

        public MediaModel Build(IContent content, IPropertyCollectionModelBuilder propertyCollectionModelBuilder)
        {
            // Delegates to the localized overload with a null locale.
            return Build(content, propertyCollectionModelBuilder, null);
        }

        public MediaModel Build(IContent content, IPropertyCollectionModelBuilder propertyCollectionModelBuilder, string locale)
        {
            if (content == null)
            {
                return null;
            }

            // Media that isn't IReadOnly, or that gives a null clone, raises
            // ContentIsNotWritableException, and a clone that isn't MediaData raises
            // WrongContentTypeException.
            var writableClone = (content as IReadOnly)?.CreateWritableClone();
            if (writableClone == null)
            {
                throw new ContentIsNotWritableException(content);
            }

            if (!(writableClone is MediaData customMedia))
            {
                throw new WrongContentTypeException(content);
            }

            // The reference of the content as passed in is used for the draft check, which looks
            // at its version part.
            return BuildMediaModel(customMedia, propertyCollectionModelBuilder, locale, content.ContentLink);
        }

        private MediaModel BuildMediaModel(MediaData content, IPropertyCollectionModelBuilder propertyCollectionModelBuilder, string locale, ContentReference contentId)
        {
            var objectAdapter = adapterFactory.ObjectAdapter(content);
            // The IContent view of the same object supplies the model's name, ids, type id and
            // property models.
            IContent contentData = content;
            var localizable = content as ILocalizable;
            var language = localizable?.Language?.Name;

            // In some cases (for example for VersionModel) media content could be ILocalizable.
            // But in unilingual web sites it has no language defined, therefore value should be null.
            if (string.IsNullOrWhiteSpace(language))
            {
                language = null;
            }

            // Only media that is both ILocalizable and has a non-blank language can be marked
            // localizable.
            var IsLocalizable = language != null && localizable != null;

            // If a content has draft version, we get data not from itself, but from its draft version
            bool isDraft = contentId.ToReferenceWithoutVersion() != contentId;
            // MediaData is itself versionable, so the media item supplies the status and publish
            // dates directly.
            var versionable = content;

            // Blank names are dropped and an empty list becomes null, so the model has either a
            // list with entries or no list at all.
            var locales = localizable?.ExistingLanguages?.Where(x => !string.IsNullOrWhiteSpace(x?.Name)).Select(x => x.Name).ToList();
            if (locales != null && !locales.Any())
            {
                locales = null;
            }

            // Status and LastModified start from the media item's own values; HasChildren checks
            // for any child loaded with options resolved from the requested locale.
            MediaModel result = new()
            {
                Name = contentData.Name,
                Type = objectAdapter.GetOriginalType().FullName,
                Properties = propertyCollectionModelBuilder.BuildAllPropertyModels(ContentModelType.Media, contentData),
                Id = contentData.ContentLink.ToString(),
                ParentId = contentData.ParentLink.ToString(),
                Locale = language,
                Locales = locales,
                HasChildren = contentLoader.GetChildren<IContent>(contentData.ContentLink, ModelBuilderHelper.ResolveLoaderOptions(locale)).Any(),
                ContentTypeId = contentData.ContentTypeID,
                Status = versionable?.Status ?? VersionStatus.NotCreated,
                LastModified = content.Saved
            };
            // For a reference without a version part, such as 12 rather than 12_345, the common
            // draft in the requested locale overrides the status and saved time; with no draft,
            // both keep the values set above.
            if (!isDraft)
            {
                var draft = contentVersionRepository.LoadCommonDraft(contentId, locale);
                result.Status = draft?.Status ?? result.Status;
                result.LastModified = draft?.Saved ?? result.LastModified;
            }

            result.StartPublish = versionable?.StartPublish;
            result.StopPublish = versionable?.StopPublish;
            result.IsPendingPublish = versionable?.IsPendingPublish;

            // The flag starts as false, so media that isn't localizable reports false, and
            // localizable media reports true only when at least one localizable property model is
            // built.
            result.IsLocalizable = false;
            if (IsLocalizable)
            {
                var localizablePropertyModelBuilder = propertyCollectionModelBuilderFactory.LocalizablePropertiesModelBuilder(contentData.ContentLink, false);
                result.IsLocalizable = localizablePropertyModelBuilder.BuildNaturalPropertyModels(ContentModelType.Media, contentData).Any();
            }

            return result;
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

/*
 * Turns custom content into a CustomTypeModel for the tree. Build works on a writable clone of the
 * content and passes along the reference of the content as given. BuildCustomModel then fills in
 * the name, type, properties, ids, locales, child flag, status and publish dates. When that
 * reference carries no version part, the status and last-saved time come from the common draft for
 * the requested locale, if one exists. The locale also decides which language the child lookup
 * loads.
 */
using EPiServer;
using EPiServer.Core;
using EPiServer.Data.Entity;
using EPiServer.ServiceLocation;
using Lanvodex.Translation.Core.Business.Adapters;
using Lanvodex.Translation.Core.Business.Exceptions;
using Lanvodex.Translation.Core.Business.Services.Model;
using Lanvodex.Translation.Core.Business.Services.Model.PropertyCollection;
using Lanvodex.Translation.Core.Models;
using System;
using System.Linq;

namespace Lanvodex.Translation.Core.Business.Services.Custom
{
    /// <summary>
    /// Transforms content data into <see cref="CustomTypeModel"/>
    /// </summary>
    [ServiceConfiguration(typeof(ICustomContentModelBuilder), Lifecycle = ServiceInstanceScope.Transient)]
    public class CustomContentModelBuilder : ICustomContentModelBuilder
    {
        private readonly IAdapterFactory adapterFactory;
        private readonly IContentLoader contentLoader;
        private readonly IPropertyCollectionModelBuilderFactory propertyCollectionModelBuilderFactory;

        private readonly IContentVersionRepository contentVersionRepository;

        /// <summary>
        /// Initializes a new custom content model builder component.
        /// </summary>
        public CustomContentModelBuilder(IAdapterFactory adapterFactory,
                                           IContentLoader contentLoader,
                                           IPropertyCollectionModelBuilderFactory propertyCollectionModelBuilderFactory,
                                           IContentVersionRepository contentVersionRepository)
        {
            this.adapterFactory = adapterFactory;
            this.contentLoader = contentLoader;
            this.propertyCollectionModelBuilderFactory = propertyCollectionModelBuilderFactory;
            this.contentVersionRepository = contentVersionRepository;
        }

        /// <inheritdoc />
        public CustomTypeModel Build(IContent content, IPropertyCollectionModelBuilder propertyCollectionModelBuilder)
        {
            return Build(content, propertyCollectionModelBuilder, null);
        }

        /// <inheritdoc />
        public CustomTypeModel Build(IContent content, IPropertyCollectionModelBuilder propertyCollectionModelBuilder, string locale)
        {
            if (content == null)
            {
                return null;
            }

            // Content that isn't IReadOnly, or whose clone is null, raises
            // ContentIsNotWritableException, and a clone that isn't IContent raises
            // WrongContentTypeException.
            var writableClone = (content as IReadOnly)?.CreateWritableClone();
            if (writableClone == null)
            {
                throw new ContentIsNotWritableException(content);
            }

            if (!(writableClone is IContent customContent))
            {
                throw new WrongContentTypeException(content);
            }

            // The reference is taken from the content as passed in, so the version part that the
            // draft check looks at is the caller's.
            return BuildCustomModel(customContent, propertyCollectionModelBuilder, locale, content.ContentLink);
        }

        private CustomTypeModel BuildCustomModel(IContent content, IPropertyCollectionModelBuilder propertyCollectionModelBuilder, string locale, ContentReference contentId)
        {
            var objectAdapter = adapterFactory.ObjectAdapter(content);
            var localizable = content as ILocalizable;
            var language = localizable?.Language?.Name;

            // A blank language name is treated as no language, which also makes the content count
            // as not localizable below.
            if (string.IsNullOrWhiteSpace(language))
            {
                language = null;
            }

            // Content counts as localizable only when it implements ILocalizable and has a
            // non-blank language.
            var IsLocalizable = language != null && localizable != null;
            // A reference with a version part, for example 12_345, differs from its versionless
            // form 12, so IsDraft is true; a plain reference 12 gives false and triggers the draft
            // lookup below.
            bool IsDraft = contentId.ToReferenceWithoutVersion() != contentId;
            var versionable = content as IVersionable;

            // Blank language names are dropped, and an empty result becomes null so that a missing
            // list and an empty list look the same in the model.
            var locales = localizable?.ExistingLanguages?.Where(x => !string.IsNullOrWhiteSpace(x?.Name)).Select(x => x.Name).ToList();
            if (locales != null && !locales.Any())
            {
                locales = null;
            }

            // Content that isn't versionable gets NotCreated, and content that isn't
            // change-trackable gets no saved time.
            var status = versionable?.Status ?? VersionStatus.NotCreated;
            var saved = (content as IChangeTrackable)?.Saved;

            if (!IsDraft)
            {
                // The draft's status and saved time replace the content's own values only when a
                // draft is found; a null draft leaves both as they were.
                var draft = contentVersionRepository.LoadCommonDraft(contentId, locale);
                status = draft?.Status ?? status;
                saved = draft?.Saved ?? saved;
            }

            // HasChildren asks the loader for children using options resolved from the requested
            // locale and only checks whether any exist.
            CustomTypeModel result = new CustomTypeModel()
            {
                Name = content.Name,
                Type = objectAdapter.GetOriginalType().FullName,
                Properties = propertyCollectionModelBuilder.BuildAllPropertyModels(ContentModelType.Custom, content),
                Id = content.ContentLink.ToString(),
                ParentId = content.ParentLink.ToString(),
                Locale = language,
                Locales = locales,
                HasChildren = contentLoader
                        .GetChildren<IContent>(content.ContentLink, ModelBuilderHelper.ResolveLoaderOptions(locale))
                        .Any(),
                ContentTypeId = content.ContentTypeID,
                Status = status,
                LastModified = saved
            };

            result.StartPublish = versionable?.StartPublish;
            result.StopPublish = versionable?.StopPublish;
            result.IsPendingPublish = versionable?.IsPendingPublish;

            // Localizable content is flagged only if at least one localizable property model is
            // built, so content with a language but no such properties stays false.
            result.IsLocalizable = false;
            if (IsLocalizable)
            {
                var localizablePropertyModelBuilder = propertyCollectionModelBuilderFactory.LocalizablePropertiesModelBuilder(content.ContentLink, false);
                result.IsLocalizable = localizablePropertyModelBuilder.BuildNaturalPropertyModels(ContentModelType.Custom, content).Any();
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

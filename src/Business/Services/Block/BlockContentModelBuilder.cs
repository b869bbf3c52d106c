/*
 * Turns a shared block into a BlockModel holding its name, type, links, language data, child flag,
 * version status, publish dates and property models. Build makes a writable clone and hands it,
 * with the original content link, to BuildBlockModel, which asks the content loader for children
 * and the version repository for the common draft. Property values come from the caller's property
 * collection builder, while the localizable flag uses a separate builder from the factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.Data.Entity;
using EPiServer.ServiceLocation;
using Lanvodex.Translation.Core.Business.Adapters;
using Lanvodex.Translation.Core.Business.Exceptions;
using Lanvodex.Translation.Core.Business.Services.Model;
using Lanvodex.Translation.Core.Business.Services.Model.PropertyCollection;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Block
{
    [ServiceConfiguration(typeof(IBlockContentModelBuilder), Lifecycle = ServiceInstanceScope.Transient)]
    public class BlockContentModelBuilder : IBlockContentModelBuilder
    {
        private readonly IAdapterFactory adapterFactory;
        private readonly IContentLoader contentLoader;
        private readonly IPropertyCollectionModelBuilderFactory propertyCollectionModelBuilderFactory;
        private readonly EPiServer.Core.IContentVersionRepository contentVersionRepository;

        public BlockContentModelBuilder(
            IAdapterFactory adapterFactory,
            IContentLoader contentLoader,
            IPropertyCollectionModelBuilderFactory propertyCollectionModelBuilderFactory,
            EPiServer.Core.IContentVersionRepository contentVersionRepository)
        {
            this.adapterFactory = adapterFactory;
            this.contentLoader = contentLoader;
            this.propertyCollectionModelBuilderFactory = propertyCollectionModelBuilderFactory;
            this.contentVersionRepository = contentVersionRepository;
        }

        public BlockModel Build(IContent content, IPropertyCollectionModelBuilder propertyCollectionModelBuilder)
        {
            return Build(content, propertyCollectionModelBuilder, null);
        }

        public BlockModel Build(IContent content, IPropertyCollectionModelBuilder propertyCollectionModelBuilder,
                                string locale)
        {
            if (content == null)
            {
                return null;
            }

            // Only content implementing IReadOnly<BlockData> can be cloned; anything else ends in
            // ContentIsNotWritableException, while null content already returned null above.
            BlockData blockContent = (content as IReadOnly<BlockData>)?.CreateWritableClone();
            if (blockContent == null)
            {
                throw new ContentIsNotWritableException(content);
            }

            // The link comes from the original content, because BuildBlockModel compares it with
            // its versionless form to decide whether a specific version was requested.
            return BuildBlockModel(blockContent, propertyCollectionModelBuilder, locale, content.ContentLink);
        }

        private BlockModel BuildBlockModel(BlockData content,
                                          IPropertyCollectionModelBuilder propertyCollectionModelBuilder,
                                          string locale,
                                          ContentReference contentId)
        {
            IObjectAdapter objectAdapter = adapterFactory.ObjectAdapter(content);

            // Name, links and content type below are read through this cast, so the block is
            // expected to implement IContent.
            IContent contentInstance = content as IContent;

            // Blocks without language support are rejected before any model data is gathered.
            if (!(content is ILocalizable localizable))
            {
                throw new ContentNotLocalizableException(contentInstance);
            }

            // A reference carrying a work id differs from its versionless form: "12_345" gives
            // true, plain "12" gives false.
            bool isVersion = contentId.ToReferenceWithoutVersion() != contentId;
            IVersionable versionable = content as IVersionable;

            string name = contentInstance.Name;
            string type = objectAdapter.GetOriginalType().FullName;
            string id = contentInstance.ContentLink.ToString();
            string parentId = contentInstance.ParentLink.ToString();
            string currentLanguage = localizable.Language?.Name;

            // Blank language names are normalised to null, which also forces IsLocalizable to
            // false below.
            if (string.IsNullOrWhiteSpace(currentLanguage))
            {
                currentLanguage = null;
            }

            IEnumerable<string> existingLanguages =
                localizable.ExistingLanguages.Select(x => x.Name);

            // Only whether a first child exists matters; children are loaded with options resolved
            // from the requested locale.
            bool hasChildren = contentLoader
                               .GetChildren<IContent>(
                                    contentInstance.ContentLink,
                                    ModelBuilderHelper.ResolveLoaderOptions(locale))
                               .Any();

            int contentTypeId = contentInstance.ContentTypeID;

            // Non-versionable content starts as NotCreated; the draft check below may still
            // replace it.
            VersionStatus status = versionable?.Status ?? VersionStatus.NotCreated;
            DateTime? saved = (content as IChangeTrackable)?.Saved;

            // For a versionless reference the common draft in the requested locale, if one exists,
            // supplies both status and saved date; a specific version keeps its own values.
            if (!isVersion)
            {
                ContentVersion contentVersion =
                    contentVersionRepository.LoadCommonDraft(contentId, locale);

                status = contentVersion?.Status ?? status;
                saved = contentVersion == null ? saved : contentVersion.Saved;
            }

            // Every property goes through the caller-supplied builder, so the caller decides which
            // properties the model carries.
            IDictionary<string, PropertyModel> propertyModels = propertyCollectionModelBuilder.BuildAllPropertyModels(ContentModelType.Block, contentInstance);
            // True only when the block has a language and the factory's localizable-properties
            // builder finds at least one natural property; the language check skips that second
            // build for language-neutral blocks.
            bool isLocalizable = currentLanguage != null
                                 && propertyCollectionModelBuilderFactory
                                   .LocalizablePropertiesModelBuilder(contentInstance.ContentLink, false)
                                   .BuildNaturalPropertyModels(ContentModelType.Block, contentInstance).Any();
            // Publish fields stay null when the block is not versionable.
            return new BlockModel
            {
                Name = name,
                Type = type,
                Properties = propertyModels,
                Id = id,
                ParentId = parentId,
                Locale = currentLanguage,
                Locales = existingLanguages,
                HasChildren = hasChildren,
                ContentTypeId = contentTypeId,
                Status = status,
                StartPublish = versionable?.StartPublish,
                StopPublish = versionable?.StopPublish,
                IsPendingPublish = versionable?.IsPendingPublish,
                IsLocalizable = isLocalizable,
                LastModified = saved
            };
        }

        /// <summary>
        /// Explicit interface members let this builder serve as a plain IModelBuilder, forwarding
        /// to the typed overloads.
        /// </summary>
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

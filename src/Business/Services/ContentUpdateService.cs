/*
 * Writes translations into CMS content by creating language branches, applying translated
 * properties, saving, and moving versions between statuses. The public methods parse a link, load
 * the content and get a writable clone through CreateWritableContent. Translated data then goes
 * through the private Update, which hands the properties to an applier from the builder factory,
 * picks save flags with DetermineSaveFlag and saves. SetStatus instead checks the current status
 * against the AllowedActions table. Every write ends in Save.
 */
using EPiServer;
using EPiServer.DataAccess;
using EPiServer.Framework.DataAnnotations;
using EPiServer.Logging;
using EPiServer.Security;
using EPiServer.ServiceLocation;
using EPiServer.Data.Entity;
using EPiServer.Core;
using Lanvodex.Translation.Core.Business.Adapters;
using Lanvodex.Translation.Core.Business.Exceptions;
using ContentModel = Lanvodex.Translation.Core.Models.ContentModel;
using Lanvodex.Translation.Core.Business.Services.Model.PropertyCollection;
using Lanvodex.Translation.Core.Business.Services.Model.PropertyCollection.LocalizableProperty;
using System.Collections.Generic;

namespace Lanvodex.Translation.Core.Business.Services
{
		/// <summary>
		///     Default implementation of content update service which provides basic content update functionality
		/// </summary>
		[ServiceConfiguration(typeof(IContentUpdateService))]
    public class ContentUpdateService : IContentUpdateService
    {
        private static readonly ILogger logger = LogManager.GetLogger();

        private readonly IContentRepository contentRepository;

        private readonly IPropertyCollectionModelBuilderFactory propertyCollectionModelBuilderFactory;

        private readonly IContentVersionRepository contentVersionRepository;

        private readonly IAdapterFactory adapterFactory;

        /// <summary>
        /// The save actions SetStatus accepts for each version status. A status that is not a key
        /// here, such as Published, cannot be changed, apart from a repeated Publish that SetStatus
        /// answers early.
        /// </summary>
        private static readonly IDictionary<VersionStatus, ISet<SaveAction>> AllowedActions =
            new Dictionary<VersionStatus, ISet<SaveAction>>
            {
                { VersionStatus.CheckedOut, 
                    new HashSet<SaveAction> {
                        SaveAction.CheckIn, 
                        SaveAction.Publish, 
                        SaveAction.Schedule
                    } },
                { VersionStatus.CheckedIn, 
                    new HashSet<SaveAction> {
                        SaveAction.RequestApproval, 
                        SaveAction.Publish, 
                        SaveAction.Schedule
                    } },
                { VersionStatus.DelayedPublish, 
                    new HashSet<SaveAction> {
                        SaveAction.CheckIn, 
                        SaveAction.RequestApproval, 
                        SaveAction.Publish
                    } }
            };

        public ContentUpdateService(
            IContentRepository contentRepository,
            IPropertyCollectionModelBuilderFactory propertyCollectionModelBuilderFactory,
            IContentVersionRepository contentVersionRepository,
            IAdapterFactory adapterFactory)
        {
            this.contentRepository = contentRepository;
            this.propertyCollectionModelBuilderFactory = propertyCollectionModelBuilderFactory;
            this.contentVersionRepository = contentVersionRepository;
            this.adapterFactory = adapterFactory;
        }

        /// <summary>
        /// Creates language copy for existing content.
        /// If content data has been found, translations fill be applied automatically.
        /// </summary>
        /// <param name="contentLink">Resource content link</param>
        /// <param name="localeFrom">Source content culture</param>
        /// <param name="localeTo">Destination content culture</param>
        /// <param name="model">Content translations</param>
        /// <param name="xhtmlEditorRender">Mode to render local not convertible content</param>
        /// <returns>Updated content link instance</returns>
        public ContentReference CreateLanguageCopy(string contentLink, string localeFrom, string localeTo,
                                                   ContentModel model, bool xhtmlEditorRender = false)
        {
            // Parse throws on an unparsable link, unlike the TryParse checks elsewhere. localeTo
            // is trimmed directly and so must not be null; localeFrom may be null or blank.
            var contentReference = ContentReference.Parse(contentLink);
            localeTo = localeTo.Trim();
            localeFrom = localeFrom?.Trim();

            // With no source locale, such as "  ", the master language of the unversioned content
            // is read; otherwise the given reference in localeFrom.
            var sourceContent = string.IsNullOrWhiteSpace(localeFrom) ?
                contentRepository.Get<IContent>(contentReference.ToReferenceWithoutVersion(), LanguageSelector.MasterLanguage()) :
                contentRepository.Get<IContent>(contentReference, new LanguageSelector(localeFrom));

            var createLanguageContent =
                CreateWritableContent(
                    adapterFactory.ContentRepositoryAdapter(contentRepository).CreateLanguageBranch<IContent>(
                        contentReference,
                        new LanguageSelector(localeTo)));

            // The translated name wins; a null model name falls back to the source content's name.
            createLanguageContent.Name = model.Name ?? sourceContent.Name;

            var saveFlag = DetermineSaveFlag(createLanguageContent);
            // The branch is saved first, without a common draft, so that it has a link. It is then
            // reloaded in localeTo and passed to Update with the source as default content, and
            // Update sets the common draft.
            var createLanguageContentLink = Save(createLanguageContent, saveFlag, false);

            var copyContent = CreateWritableContent(
                contentRepository.Get<IContent>(createLanguageContentLink, new LanguageSelector(localeTo)));

            return Update(copyContent, model, sourceContent, xhtmlEditorRender);
        }

        /// <summary>
        /// Update content instance bu link and property settings
        /// </summary>
        /// <param name="contentLink">Destination content instance link</param>
        /// <param name="model">Properties to update</param>
        /// <param name="xhtmlEditorRender">Mode to render not-convertible content</param>
        /// <returns>Updated content link</returns>
        /// <exception cref="ContentNotFoundException"></exception>
        public ContentReference Update(string contentLink, ContentModel model, bool xhtmlEditorRender = false)
        {
            // An unparsable link is reported as this project's ContentNotFoundException.
            if (!ContentReference.TryParse(contentLink, out ContentReference contentReference))
            {
                throw new Exceptions.ContentNotFoundException($"Couldn't find content for contentLink='{contentLink}'");
            }

            var writableContent = CreateWritableContent(contentRepository.Get<IContent>(contentReference));

            return Update(writableContent, model, null, xhtmlEditorRender);
        }

        /// <summary>
        /// Checks run in this order: parse, versionability, the already-published Publish shortcut,
        /// the status key, then the action. For example CheckedIn with CheckIn throws
        /// StatusActionNotAllowedException, and Published with Schedule throws
        /// CannotChangeStatusException.
        /// </summary>
        public ContentReference SetStatus(string contentLink, SaveAction action)
        {
            logger.Information($"Applying action=\"{action}\" on content id=\"{contentLink}\"");

            if (!ContentReference.TryParse(contentLink, out var contentReference))
            {
                throw new Exceptions.ContentNotFoundException($"Couldn't find content for contentLink='{contentLink}'");
            }

            var content = contentRepository.Get<IContent>(contentReference);

            if (!(content is IVersionable versionable))
            {
                logger.Error($"Couldn't update status for content id=\"{content.ContentLink}\". It is not versionable");
                throw new ContentNotVersionableException(content);
            }

            // Nothing is saved here; the existing link is returned.
            if (versionable.Status == VersionStatus.Published && action == SaveAction.Publish)
            {
                logger.Information($"Content id=\"{content.ContentLink}\" is already published. No need to change it.");
                return content.ContentLink;
            }

            if (!AllowedActions.ContainsKey(versionable.Status))
            {
                logger.Error($"Content id=\"{content.ContentLink}\" has status=\"{versionable.Status}\". It is not allowed to change them.");
                throw new CannotChangeStatusException(content, versionable.Status);
            }

            if (!AllowedActions[versionable.Status].Contains(action))
            {
                logger.Error($"Content id=\"{content.ContentLink}\" has status=\"{versionable.Status}\". It is not allowed to apply action=\"{action}\" on them.");
                throw new StatusActionNotAllowedException(content, versionable.Status, action);
            }

            // Schedule needs StartPublish: an unset date throws, and one before local DateTime.Now
            // becomes Publish. The swapped action needs no second table check, because only
            // CheckedOut and CheckedIn allow Schedule, and both allow Publish.
            if (action == SaveAction.Schedule && (!versionable.StartPublish.HasValue || (versionable.StartPublish.HasValue && versionable.StartPublish.Value < System.DateTime.Now)))
            {
                if (!versionable.StartPublish.HasValue)
                {
                    logger.Error($"Couldn't schedule content id=\"{content.ContentLink}\" for publish without StartPublish date set.");
                    throw new CannotChangeStatusException(content, versionable.Status);
                }

                if (versionable.StartPublish.Value < System.DateTime.Now)
                {
                    logger.Error($"Couldn't schedule publishing for content id=\"{content.ContentLink}\" for publish with past StartPublish date. Set state as Publish.");
                    action = SaveAction.Publish;
                }
            }

            var destContent = CreateWritableContent(content);
            // Skips the built-in common draft step, because Save sets the common draft itself
            // afterwards.
            var saveFlag = SaveAction.ForceNewVersion | SaveAction.ForceCurrentVersion | SaveAction.SkipValidation | SaveAction.SkipSetCommonDraft | action;
            return Save(destContent, saveFlag, setCommonDraft: true);
        }

        /// <summary>
        /// The applier is built for this content link and render mode. defaultContent is the source
        /// content for a new language copy and null for an in-place update.
        /// </summary>
        private ContentReference Update(IContent content, ContentModel model, IContent defaultContent, bool xhtmlEditorRender = false)
        {
            logger.Information($"Start to update content by id=\"{content.ContentLink}\"");

            propertyCollectionModelBuilderFactory.LocalizablePropertiesApplier(content.ContentLink, xhtmlEditorRender)
                                                 .Apply(content, model, defaultContent);

            var saveFlag = DetermineSaveFlag(content);
            return Save(content, saveFlag, setCommonDraft: true);
        }

        /// <summary>
        /// Published content gets Patch; anything else, including content that is not versionable,
        /// gets ForceNewVersion. For example, a Published page gets Save | ForceCurrentVersion |
        /// SkipValidation | SkipSetCommonDraft | Patch.
        /// </summary>
        private static SaveAction DetermineSaveFlag(IContent content)
        {
            var saveFlag = SaveAction.Save | SaveAction.ForceCurrentVersion | SaveAction.SkipValidation | SaveAction.SkipSetCommonDraft;
            return saveFlag | (content is IVersionable versionable && versionable.Status == VersionStatus.Published
                ? SaveAction.Patch
                : SaveAction.ForceNewVersion);
        }

        /// <summary>
        /// Saves with AccessLevel.NoAccess, so the user's rights are not checked. The common draft
        /// is set only after a successful save, and only when setCommonDraft is true.
        /// </summary>
        private ContentReference Save(IContent destContent, SaveAction action, bool setCommonDraft = true)
        {
            var result = contentRepository.Save(destContent, action, AccessLevel.NoAccess);
            logger.Information($"Content by id=\"{result}\" was successfully saved");

            if (setCommonDraft)
            {
                contentVersionRepository.SetCommonDraft(result);
                logger.Information($"Content by id=\"{result}\" was successfully set as common draft");
            }

            return result;
        }

        /// <summary>
        /// Content that is not IReadOnly is returned as the same instance. A writable clone that is
        /// not IContent raises ContentIsNotWritableException.
        /// </summary>
        private static IContent CreateWritableContent(IContent content)
        {
            if (!(content is IReadOnly readOnly))
            {
                return content;
            }

            var writableContent = readOnly.CreateWritableClone() as IContent;
            if (writableContent == null)
            {
                throw new ContentIsNotWritableException(content);
            }

            return writableContent;
        }
    }
}

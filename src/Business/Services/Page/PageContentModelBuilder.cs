/*
 * Builds the PageModel view of a page. It works on a writable clone and gathers properties through
 * the caller's builder. For an unversioned link it takes status and save time from the common
 * draft. It decides localizability by asking a localizable-property builder whether any such
 * properties exist. The IContent overloads cast and forward, so content that is not a page yields
 * a null model.
 */
using System.Linq;
using EPiServer;
using EPiServer.Core;
using EPiServer.Data.Entity;
using EPiServer.ServiceLocation;
using Lanvodex.Translation.Core.Business.Exceptions;
using Lanvodex.Translation.Core.Business.Services.Model;
using Lanvodex.Translation.Core.Business.Services.Model.PropertyCollection;
using Lanvodex.Translation.Core.Models;
using static Lanvodex.Translation.Core.Models.ContentModelType;

namespace Lanvodex.Translation.Core.Business.Services.Page
{
	[ServiceConfiguration(typeof(IPageContentModelBuilder), Lifecycle = ServiceInstanceScope.Transient)]
	public class PageContentModelBuilder : IPageContentModelBuilder
	{
		private readonly IContentLoader contentLoader;
		private readonly IPropertyCollectionModelBuilderFactory propertyCollectionModelBuilderFactory;
		private readonly IContentVersionRepository contentVersionRepository;

		public PageContentModelBuilder(IContentLoader contentLoader, IPropertyCollectionModelBuilderFactory propertyCollectionModelBuilderFactory, IContentVersionRepository contentVersionRepository)
		{
			this.contentLoader = contentLoader;
			this.propertyCollectionModelBuilderFactory = propertyCollectionModelBuilderFactory;
			this.contentVersionRepository = contentVersionRepository;
		}

		public PageModel Build(PageData content, IPropertyCollectionModelBuilder propertyCollectionModelBuilder)
		{
			return Build(content, propertyCollectionModelBuilder, null);
		}

		public PageModel Build(PageData content, IPropertyCollectionModelBuilder propertyCollectionModelBuilder, string locale)
		{
			if (content == null)
			{
				return null;
			}

			// Properties and metadata are read from the clone, and a failed clone aborts with
			// ContentIsNotWritableException.
			var writableContent = content.CreateWritableClone();
			if (writableContent == null)
			{
				throw new ContentIsNotWritableException(content);
			}

			var properties = propertyCollectionModelBuilder.BuildAllPropertyModels(ContentModelType.Page, writableContent);

			var versionStatus = writableContent.Status;
			var lastModified = writableContent.Saved;

			// A link carrying a version, such as "12_345", differs from its version-less form
			// "12", so only plain links look up the common draft. When no draft is found, the
			// clone's own status and save time are kept.
			var isVersion = content.ContentLink != content.ContentLink.ToReferenceWithoutVersion();
			if (!isVersion)
			{
				var versionData = contentVersionRepository.LoadCommonDraft(content.ContentLink, locale);
				versionStatus = versionData?.Status ?? versionStatus;
				lastModified = versionData?.Saved ?? lastModified;
			}

			// An empty language name is normalised to null, so the model never carries a blank
			// locale.
			var localeString = writableContent.Language?.Name;
			if (string.IsNullOrWhiteSpace(localeString))
			{
				localeString = null;
			}

			// Content without a language, or with no localizable properties, is marked not
			// localizable and is then flagged as a folder.
			var isLocalizable = localeString != null && propertyCollectionModelBuilderFactory.LocalizablePropertiesModelBuilder(writableContent.ContentLink, false)
					.BuildNaturalPropertyModels(ContentModelType.Page, writableContent).Any();

			// HasChildren loads children in the requested locale, or in the master language when
			// locale is blank, so the flag can differ between locales.
			return new PageModel
			{
				Name = writableContent.Name,
				Type = writableContent.PageTypeName,
				Properties = properties,
				Id = writableContent.ContentLink.ToString(),
				ParentId = writableContent.ParentLink.ToString(),
				Locale = localeString,
				Locales = writableContent.ExistingLanguages.Select(lang => lang.Name).ToList(),
				IsFolder = !isLocalizable,
				IsLocalizable = isLocalizable,
				HasChildren = contentLoader.GetChildren<PageData>(writableContent.ContentLink, ModelBuilderHelper.ResolveLoaderOptions(locale)).Any(),
				ContentTypeId = writableContent.ContentTypeID,
				Status = versionStatus,
				StartPublish = writableContent.StartPublish,
				StopPublish = writableContent.StopPublish,
				IsPendingPublish = writableContent.IsPendingPublish,
				LastModified = lastModified
			};
		}

		public ContentModel Build(IContent contentData, IPropertyCollectionModelBuilder propertyCollectionModelBuilder)
		{
			// The "as" cast gives null for content that is not a page, and the typed overload then
			// returns null.
			return Build(contentData as PageData, propertyCollectionModelBuilder);
		}

		public ContentModel Build(IContent contentData, IPropertyCollectionModelBuilder propertyCollectionModelBuilder, string locale)
		{
			return Build(contentData as PageData, propertyCollectionModelBuilder, locale);
		}
	}
}

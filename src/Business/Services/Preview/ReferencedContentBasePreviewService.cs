/*
 * Resolves public and preview URLs for content shown through other content, such as an image or
 * block placed on a page. It walks soft links backwards from the content to whatever references
 * it, preferring image references over page-link references. The walk stops at a page or block,
 * depending on the mode, after at most nine hops. Preview falls back to the content's own preview
 * URL when no container yields one, and returns null when neither does.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EPiServer;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.Logging;
using EPiServer.ServiceLocation;

namespace Lanvodex.Translation.Core.Business.Services.Preview
{
	[ServiceConfiguration(typeof(IReferencedContentPreviewService), Lifecycle = ServiceInstanceScope.Transient)]
	public class ReferencedContentBasePreviewService : BasePreviewService, IReferencedContentPreviewService
	{
		private static readonly ILogger logger = LogManager.GetLogger();
		/// <summary>
		/// Caps the soft-link walk so reference cycles end. Because the counter drops before each
		/// check, a value of 10 allows nine hops before the walk gives up with null.
		/// </summary>
		private const int maxNestingCount = 10;

		private readonly IContentLoader contentLoader;
		private readonly IContentSoftLinkRepository contentSoftLinkRepository;
		private readonly IPagePreviewService pagePreviewService;
		private readonly IPreviewContentService previewContentService;

		/// <summary>
		/// Both predicates test the content's original type, so subclasses generated for page or
		/// block types still match.
		/// </summary>
		private static readonly Func<IContent, bool> pagePredicate = x => typeof(PageData).IsAssignableFrom(x.GetOriginalType());
		private static readonly Func<IContent, bool> blockPredicate = x => typeof(BlockData).IsAssignableFrom(x.GetOriginalType());

		public ReferencedContentBasePreviewService(IContentLoader contentLoader, IContentSoftLinkRepository contentSoftLinkRepository, IPagePreviewService pagePreviewService, IPreviewContentService previewContentService) : base(previewContentService)
		{
			this.contentLoader = contentLoader;
			this.contentSoftLinkRepository = contentSoftLinkRepository;
			this.pagePreviewService = pagePreviewService;
			this.previewContentService = previewContentService;
		}

		public override string GetUrl(ContentReference link, string locale)
		{
			logger.Information($"Get public page URL for contentID=\"{link}\" locale=\"{locale}\"");

			var pageRef = GetSoftReference(link, locale, pagePredicate);
			if (!ContentReference.IsNullOrEmpty(pageRef))
			{
				return pagePreviewService.GetUrl(pageRef, locale);
			}

			logger.Warning($"Couldn't find a page for contentID=\"{link}\" locale=\"{locale}\"");
			return null;
		}

		public override string GetPreviewUrl(ContentReference link, string locale, PreviewMode mode, string basePreviewUrl)
		{
			logger.Information($"Get preview URL for contentID=\"{link}\" locale=\"{locale}\"");

			ContentReference resolvedReference = null;
			// Any mode other than Page or Block leaves the reference null, so only the content's
			// own preview URL is tried.
			switch(mode)
			{
				case PreviewMode.Page:
					resolvedReference = GetSoftReference(link, locale, pagePredicate);
					break;
				case PreviewMode.Block:
					resolvedReference = GetSoftReference(link, locale, blockPredicate);
					break;
			}

			if (!ContentReference.IsNullOrEmpty(resolvedReference))
			{
				// A container without a preview URL falls through to the content itself.
				var url = previewContentService.GetContentPreviewUrl(resolvedReference, locale, basePreviewUrl);
				if (!string.IsNullOrEmpty(url))
				{
					return url;
				}
			}

			var contentUrl = previewContentService.GetContentPreviewUrl(link, locale, basePreviewUrl);
			if (!string.IsNullOrEmpty(contentUrl))
			{
				return contentUrl;
			}

			logger.Warning($"No preview URL for contentID=\"{link}\" locale=\"{locale}\". Trying to get page contained the content preview URL");

			return null;
		}

		/// <summary>
		/// Example: an image used in block B, which sits on page P, first reaches B, which fails
		/// the page predicate, then reaches P, whose link is returned.
		/// </summary>
		private ContentReference GetSoftReference(ContentReference link, string locale, Func<IContent, bool> predicate)
		{
			var currentReference = link;

			var nestingCount = maxNestingCount;
			IContent content;
			do
			{
				// Loads the soft links that point at the current item, and each link's owner is
				// the content that references it.
				var softLinks = contentSoftLinkRepository.Load(currentReference, true)
						.ToList();

				// Image references win over page-link references, and within one type the first
				// owner in load order is used.
				var softLink = GetSoftLink(softLinks, ReferenceType.ImageReference)
							   ?? GetSoftLink(softLinks, ReferenceType.PageLinkReference);

				// Running out of hops or finding no referrer returns null, even when earlier hops
				// succeeded.
				if (--nestingCount <= 0 || ContentReference.IsNullOrEmpty(softLink))
				{
					return null;
				}

				// A blank locale loads the default language version, and any other locale loads
				// that culture.
				content = string.IsNullOrWhiteSpace(locale)
						? contentLoader.Get<IContent>(softLink)
						: contentLoader.Get<IContent>(softLink, CultureInfo.GetCultureInfo(locale));
				// A null load ends the loop with a null reference, otherwise the loop repeats
				// until the predicate accepts an item.
				currentReference = content?.ContentLink;
			}
			while (content != null && !predicate(content));

			return currentReference;
		}

		private static ContentReference GetSoftLink(IEnumerable<SoftLink> links, ReferenceType referenceType)
		{
			// Links without an owner are skipped, so an empty owner never ends the walk early.
			return links.Where(softLink => softLink.SoftLinkType == referenceType &&
										   !ContentReference.IsNullOrEmpty(softLink.OwnerContentLink))
					.Select(softLink => softLink.OwnerContentLink)
					.FirstOrDefault();
		}
	}
}

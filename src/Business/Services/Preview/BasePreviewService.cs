/*
 * Abstract base for preview services. Subclasses supply the public URL and the preview URL for a
 * content reference. The base class turns a string id into a ContentReference and builds the
 * preview URL from it. GetPreview then fetches the rendered preview through the injected
 * IPreviewContentService, while GetInfo returns both URLs without fetching anything.
 */
using EPiServer.Core;
using System;

namespace Lanvodex.Translation.Core.Business.Services.Preview
{
	/// <summary>
	/// Base service that provides levels implements several preview options
	/// - Getting preview information
	/// - Getting preview
	/// </summary>
	public abstract class BasePreviewService
	{
		private readonly IPreviewContentService previewContentService;

		/// <summary>
		/// Gets public link
		/// </summary>
		public abstract string GetUrl(ContentReference link, string locale);

		public abstract string GetPreviewUrl(ContentReference link, string locale, PreviewMode mode, string basePreviewUrl);

		protected BasePreviewService(IPreviewContentService previewContentService) {
			this.previewContentService = previewContentService;
		}

		/// <summary>
		/// Parses the id with Parse and does no TryParse check, unlike GetInfo, so a malformed id
		/// fails inside the library call.
		/// </summary>
		public virtual PreviewResult GetPreview(string id, string locale, PreviewMode mode, string auth, string basePreviewUrl) {
			var parsedId = ContentReference.Parse(id);

			var previewUrl = GetPreviewUrl(parsedId, locale, mode, basePreviewUrl);

			return previewContentService.GetContentPreview(previewUrl, auth);
		}

		public virtual PreviewInfoResult GetInfo(string id, string locale, PreviewMode mode, string basePreviewUrl) {
			ContentReference contentReference;
			// A malformed id becomes an ArgumentException that names the id parameter, before any
			// URL is built.
			if (!ContentReference.TryParse(id, out contentReference))
				throw new ArgumentException($"Argument content id=\"{id}\" is incorrect. Couldn't parse them for a reference", nameof(id));

			return new PreviewInfoResult {
				PreviewUrl = GetPreviewUrl(contentReference, locale, mode, basePreviewUrl),
				PublicUrl = GetUrl(contentReference, locale)
			};
		}
	}
}

/*
 * Preview service for pages. It hands preview URLs on to the preview content service and builds
 * absolute public URLs itself. GetUrl resolves a canonical default-mode path for the page in the
 * requested language, or in the page's own language when none is given. It then picks a host from
 * the page's site definition, preferring an Edit host, then an Undefined one, and falling back to
 * the site URL, and combines that host with the path. The two short overloads fix the mode to Self
 * for IPagePreviewService callers.
 */
using EPiServer;
using EPiServer.Core;
using EPiServer.Logging;
using EPiServer.ServiceLocation;
using EPiServer.Web;
using EPiServer.Web.Routing;
using Lanvodex.Translation.Core.Business.Adapters;
using System;
using System.Globalization;
using System.Linq;

namespace Lanvodex.Translation.Core.Business.Services.Preview
{
	/// <summary>
	/// Service that provides options to work with previews for pages
	/// </summary>
	[ServiceConfiguration(typeof(IPagePreviewService))]
	public class PagePreviewService : BasePreviewService, IPagePreviewService
	{
		private static readonly ILogger logger = LogManager.GetLogger();
		private readonly IContentLoader contentLoader;
		private readonly ISiteDefinitionResolver siteDefinitionResolver;
		private readonly IUrlResolver urlResolver;
		private readonly IAdapterFactory adapterFactory;
		/// <summary>
		/// Holds the same instance that is passed to the base constructor, because the base class
		/// keeps its copy private.
		/// </summary>
		private readonly IPreviewContentService previewContentService;

		public PagePreviewService(
			IContentLoader contentLoader,
			ISiteDefinitionResolver siteDefinitionResolver,
			IUrlResolver urlResolver,
			IAdapterFactory adapterFactory,
			IPreviewContentService previewContentService
		) : base(previewContentService) {
			this.contentLoader = contentLoader;
			this.siteDefinitionResolver = siteDefinitionResolver;
			this.urlResolver = urlResolver;
			this.adapterFactory = adapterFactory;
			this.previewContentService = previewContentService;
		}

		public override string GetUrl(ContentReference link, string locale) {
			logger.Information($"Get public URL for pageID=\"{link}\" locale=\"{locale}\"");

			CultureInfo parsedLocale;
			// A blank locale loads the page to use its own language; a non-blank name that .NET
			// does not know makes the CultureInfo constructor throw.
			if (string.IsNullOrWhiteSpace(locale))
				parsedLocale = contentLoader.Get<PageData>(link).Language;
			else
				parsedLocale = new CultureInfo(locale);

			var urlString = urlResolver.GetUrl(link, parsedLocale.Name, new UrlResolverArguments {
				ContextMode = ContextMode.Default,
				ForceCanonical = true
			});

			Uri uri;
			// An empty or unparsable path is returned unchanged, so callers can receive null, an
			// empty string or the raw string rather than an absolute URL.
			if (string.IsNullOrEmpty(urlString) || !Uri.TryCreate(urlString, UriKind.RelativeOrAbsolute, out uri)) {
				logger.Warning($"No public URL for pageID=\"{link}\" locale=\"{parsedLocale}\"");
				return urlString;
			}

			var siteDefinition = adapterFactory.SiteDefinitionResolver(siteDefinitionResolver).GetByContent(link, true, true);

			var hostDefinitions = siteDefinition.GetHosts(parsedLocale, true).ToList();

			// Only hosts returned for this language are considered; Edit hosts win over Undefined
			// ones, and hosts of any other type are never chosen.
			var hostDefinition = hostDefinitions.FirstOrDefault(h => h.Type == HostDefinitionType.Edit)
			                     ?? hostDefinitions.FirstOrDefault(h => h.Type == HostDefinitionType.Undefined);

			Uri hostUrl;
			if (hostDefinition == null || hostDefinition.Name.Equals("*") ||
			    !Uri.TryCreate(siteDefinition.SiteUrl.Scheme + Uri.SchemeDelimiter + hostDefinition.Name, UriKind.Absolute, out hostUrl))
				hostUrl = siteDefinition.SiteUrl;

			var url = new Uri(hostUrl, uri);
			logger.Information($"Public URL for pageID=\"{link}\" locale=\"{parsedLocale}\" is \"{url.AbsoluteUri}\"");

			return url.AbsoluteUri;
		}

		public override string GetPreviewUrl(ContentReference link, string locale, PreviewMode mode, string basePreviewUrl) {
			// The mode argument is not passed on, so every mode yields the same URL.
			return previewContentService.GetContentPreviewUrl(link, locale, basePreviewUrl);
		}

		public PreviewResult GetPreview(string id, string locale, string auth, string basePreviewUrl) {
			return GetPreview(id, locale, PreviewMode.Self, auth, basePreviewUrl);
		}

		public PreviewInfoResult GetInfo(string id, string locale, string basePreviewUrl) {
			return GetInfo(id, locale, PreviewMode.Self, basePreviewUrl);
		}
	}
}

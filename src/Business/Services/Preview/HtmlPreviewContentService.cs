/*
 * Builds absolute preview URLs for content and downloads the rendered HTML behind such a URL.
 * GetContentPreviewUrl resolves a canonical preview-mode path and either joins it to a
 * caller-given base URL or lets the UriSupport adapter make it absolute. GetContentPreview sends a
 * GET request with the caller's Authorization value through one static HttpClient shared by every
 * request. It maps each outcome to a PreviewResult status code, so callers get a result instead of
 * an exception for missing URLs, missing credentials, failed responses and timeouts.
 */
using EPiServer.Core;
using EPiServer.Logging;
using EPiServer.ServiceLocation;
using EPiServer.Web;
using EPiServer.Web.Routing;
using Lanvodex.Translation.Core.Business.Adapters;
using System;
using System.Net;
using System.Net.Http;

namespace Lanvodex.Translation.Core.Business.Services.Preview
{
	[ServiceConfiguration(typeof(IPreviewContentService))]
	public class HtmlPreviewContentService : IPreviewContentService
	{
		private static readonly ILogger logger = LogManager.GetLogger();
		/// <summary>
		/// The value is in milliseconds: 120 * 1000 = 120000 ms, which is two minutes for every
		/// request sent through the shared client.
		/// </summary>
		private const int TIMEOUT = 120 * 1000;

		private readonly IUrlResolver urlResolver;
		private readonly IAdapterFactory adapterFactory;

		// Http client is intended to be instantiated once and re-used throughout the life of an application.
		// More details here: https://msdn.microsoft.com/en-us/library/system.net.http.httpclient(v=vs.110).aspx
		private static readonly HttpClient httpClient = new HttpClient { Timeout = TimeSpan.FromMilliseconds(TIMEOUT) };

		public HtmlPreviewContentService(IUrlResolver urlResolver, IAdapterFactory adapterFactory) {
			this.urlResolver = urlResolver;
			this.adapterFactory = adapterFactory;
		}

		public string GetContentPreviewUrl(ContentReference link, string locale, string basePreviewUrl) {
			logger.Debug($"Get preview URL for contentID=\"{link}\" locale=\"{locale}\" basePreviewUrl=\"{basePreviewUrl}\"");

			var path = urlResolver.GetUrl(link, locale, new UrlResolverArguments {
				ContextMode = ContextMode.Preview,
				ForceCanonical = true
			});

			// A null return here is what GetContentPreview later reports as NotFound.
			if (string.IsNullOrEmpty(path)) {
				logger.Warning($"No preview path for contentID=\"{link}\" locale=\"{locale}\"");
				return null;
			}

			string previewUrl;
			if (string.IsNullOrWhiteSpace(basePreviewUrl)) {
				logger.Warning("Preview host is undefined. EPiServer UriSupport will provide absolute preview URL");
				previewUrl = adapterFactory.UriSupportAdapter().AbsoluteUrlBySettings(path);
			} else
				previewUrl = basePreviewUrl.TrimEnd('/') + "/" + path.TrimStart('/');

			logger.Information($"Preview URL for contentID=\"{link}\" locale=\"{locale}\" is \"{previewUrl}\"");
			return previewUrl;
		}

		public PreviewResult GetContentPreview(string previewUrl, string auth) {
			// No request is sent without a URL, so an unresolved path comes back as 404.
			if (string.IsNullOrEmpty(previewUrl))
				return new PreviewResult {
					PreviewUrl = previewUrl,
					Code = HttpStatusCode.NotFound
				};

			// Without credentials no request is sent at all and the result is 401.
			if (string.IsNullOrWhiteSpace(auth))
				return new PreviewResult {
					PreviewUrl = previewUrl,
					Code = HttpStatusCode.Unauthorized
				};

			logger.Information($"Requesting preview for URL=\"{previewUrl}\"");

			using (var request = new HttpRequestMessage(HttpMethod.Get, previewUrl)) {
				try {
					// The auth string is sent unchanged as the whole Authorization header value.
					request.Headers.Add("Authorization", auth);

					// Blocks the calling thread until the response arrives or the client timeout
					// expires.
					var response = httpClient.SendAsync(request).GetAwaiter().GetResult();
					// A non-success status throws HttpRequestException, which the catch below
					// turns into 500, so the success branch only ever reports a 2xx code.
					response.EnsureSuccessStatusCode();

					return new PreviewResult {
						PreviewUrl = previewUrl,
						Code = response.StatusCode,
						Html = response.Content.ReadAsStringAsync().GetAwaiter().GetResult()
					};
				} catch (Exception ex) when (ex is HttpRequestException || ex is TaskCanceledException) {
					// TaskCanceledException is what the client raises when the two-minute timeout
					// expires; the exception message is returned in Html in place of page markup.
					logger.Error($"Error on preview url=\"{previewUrl}\"", ex);

					return new PreviewResult {
						PreviewUrl = previewUrl,
						Code = HttpStatusCode.InternalServerError,
						Html = ex.Message
					};
				}
			}
		}
	}
}

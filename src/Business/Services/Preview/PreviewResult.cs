/*
 * Carries a preview's URL, its HTTP status code, and either the HTML or the error text.
 */
using System.Net;

namespace Lanvodex.Translation.Core.Business.Services.Preview
{
	public class PreviewResult
	{
		public string PreviewUrl { get; set; }

		public HttpStatusCode Code { get; set; }

		public string Html { get; set; }
	}
}

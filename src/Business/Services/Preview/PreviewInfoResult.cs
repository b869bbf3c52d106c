/*
 * Pairs the preview URL and the public URL returned by GetInfo.
 */
namespace Lanvodex.Translation.Core.Business.Services.Preview
{
	public class PreviewInfoResult
	{
		public string PreviewUrl { get; set; }

		public string PublicUrl { get; set; }
	}
}

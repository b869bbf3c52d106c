/*
 * Builds page preview URLs, fetches previews with optional auth, and reports preview info relative
 * to a base preview URL.
 */
using EPiServer.Core;

namespace Lanvodex.Translation.Core.Business.Services.Preview;

public interface IPagePreviewService
{
    string GetUrl(ContentReference link, string locale);
    PreviewResult GetPreview(string id, string locale, string? auth, string basePreviewUrl);
    PreviewInfoResult GetInfo(string id, string locale, string basePreviewUrl);
}

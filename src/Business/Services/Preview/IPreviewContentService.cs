/*
 * Fetches content previews from a URL with optional auth, and builds preview URLs for content.
 */
using EPiServer.Core;

namespace Lanvodex.Translation.Core.Business.Services.Preview;

public interface IPreviewContentService
{
    PreviewResult GetContentPreview(string previewUrl, string? auth);
    string GetContentPreviewUrl(ContentReference link, string locale, string basePreviewUrl);
}

/*
 * Previews content by id and locale in a chosen mode, with optional auth, relative to a base
 * preview URL.
 */
namespace Lanvodex.Translation.Core.Business.Services.Preview;

public interface IReferencedContentPreviewService
{
    PreviewResult GetPreview(string id, string locale, PreviewMode mode, string? auth, string basePreviewUrl);
    PreviewInfoResult GetInfo(string id, string locale, PreviewMode mode, string basePreviewUrl);
}

/*
 * Looks up the ImageUrlAttribute declared on a content type's model class, or null.
 */
using EPiServer.DataAnnotations;

namespace Lanvodex.Translation.Core.Business.Adapters;

public interface IContentTypeAdapter
{
    ImageUrlAttribute? GetImageUrlAttribute();
}

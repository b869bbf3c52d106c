/*
 * Sort keys for media listings, where name is the only key.
 */
namespace Lanvodex.Translation.Core.Business.Services.Media;

public enum MediaSortBy
{
    Name
}

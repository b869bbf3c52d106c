/*
 * Sort keys for custom content listings: by name, by last change, or by creation.
 */
namespace Lanvodex.Translation.Core.Business.Services.Custom;

public enum CustomSortBy
{
    Name,
    Changed,
    Created
}

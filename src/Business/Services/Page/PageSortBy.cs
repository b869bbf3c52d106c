/*
 * Sort keys for page listings, where name is the only key.
 */
namespace Lanvodex.Translation.Core.Business.Services.Page;

public enum PageSortBy
{
    Name
}

/*
 * Sort keys for block listings, where name is the only key.
 */
namespace Lanvodex.Translation.Core.Business.Services;

public enum BlockSortBy
{
    Name
}

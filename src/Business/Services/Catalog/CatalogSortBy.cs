/*
 * Sort keys for catalog listings, where name is the only key.
 */
namespace Lanvodex.Translation.Core.Business.Services.Catalog;

public enum CatalogSortBy
{
    Name
}

/*
 * Search area names, one per content kind; the page, block, file and custom areas share the CMS
 * prefix.
 */
namespace Lanvodex.Translation.Core.Business.Services.Search;

public static class Constants
{
    public const string PageArea = "CMS/pages";
    public const string BlockArea = "CMS/blocks";
    public const string CatalogArea = "Commerce/Catalog";
    public const string MediaArea = "CMS/files";
    public const string CustomArea = "CMS/custom";
}

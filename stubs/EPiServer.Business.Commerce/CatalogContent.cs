// Stand-in for EPiServer Commerce's catalog content types (assembly "EPiServer.Business.Commerce").
namespace EPiServer.Commerce.Catalog.ContentTypes
{
    public abstract class CatalogContentBase { }
}

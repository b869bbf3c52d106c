// Stand-in for Commerce's ReferenceConverter (assembly "Mediachase.Commerce").
namespace Mediachase.Commerce.Catalog
{
    public class ReferenceConverter { public virtual EPiServer.Core.ContentReference GetRootLink() => throw null; }
}

// Stand-in for EPiServer Commerce's catalog content types (assembly "EPiServer.Business.Commerce"): catalog content base, nodes and entries.
using EPiServer.Core;
using EPiServer.Data.Entity;

namespace EPiServer.Commerce.Catalog.ContentTypes
{
    /// <summary>Catalog content with a language-neutral Code and a language-specific DisplayName, both held as properties.</summary>
    public abstract class CatalogContentBase : ContentData, IContent, ILocalizable, IVersionable, IChangeTrackable, IReadOnly<CatalogContentBase>
    {
        protected CatalogContentBase()
        {
            Property.Add(new PropertyString { Name = "Code" });
            Property.Add(new PropertyString { Name = "DisplayName", IsLanguageSpecific = true });
        }

        public CatalogContentBase CreateWritableClone() => (CatalogContentBase)CloneData();
    }

    public class NodeContent : CatalogContentBase
    {
        public string Code => this[nameof(Code)] as string;
        public string DisplayName => this[nameof(DisplayName)] as string;
    }

    public class EntryContentBase : CatalogContentBase
    {
        public string Code => this[nameof(Code)] as string;
        public string DisplayName => this[nameof(DisplayName)] as string;
    }
}

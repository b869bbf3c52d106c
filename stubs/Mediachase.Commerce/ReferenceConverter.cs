// Stand-in for Commerce's ReferenceConverter (assembly "Mediachase.Commerce"): gives the catalog root of the content store.
using EPiServer.Core;
using EPiServer.ServiceLocation;
using EPiServer.StandIn;

namespace Mediachase.Commerce.Catalog
{
    /// <summary>Registered by the CMS stand-in's scan of loaded assemblies.</summary>
    [ServiceConfiguration(typeof(ReferenceConverter), Lifecycle = ServiceInstanceScope.Singleton)]
    public class ReferenceConverter
    {
        private readonly ContentStore store;

        public ReferenceConverter(ContentStore store) => this.store = store;

        /// <summary>The content file's "catalogRoot", or null when it has no catalog.</summary>
        public virtual ContentReference GetRootLink() => store.GetRoot("catalogRoot");
    }
}

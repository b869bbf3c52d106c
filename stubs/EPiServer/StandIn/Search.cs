// Stand-in for the CMS and Commerce search providers: they search the content store by name under the query's root.
using EPiServer.Core;
using EPiServer.Shell.Search;
using EPiServer.Shell.Web.Mvc.Html;
using EPiServer.Web.Routing;

namespace EPiServer.Shell.Search
{
    /// <summary>Offers one enabled provider per area: CMS/pages, CMS/blocks, CMS/files, CMS/custom and Commerce/Catalog.</summary>
    public class SearchProvidersManager(EPiServer.StandIn.ContentStore store, IUrlResolver urlResolver) : ISearchProviderManager
    {
        private static readonly (string Area, string Category, string[] Bases)[] Areas =
        {
            ("CMS/pages", "Pages", new[] { "Page" }), ("CMS/blocks", "Blocks", new[] { "Block" }), ("CMS/files", "Media", new[] { "Media" }),
            ("CMS/custom", "Custom", new[] { "Custom" }), ("Commerce/Catalog", "Catalog", new[] { "CatalogNode", "CatalogEntry" })
        };

        public IEnumerable<SearchProviderPair> GetProviderPairs() => Areas.Select((a, i) =>
        {
            var provider = new EPiServer.StandIn.ContentSearchProvider(store, urlResolver, a.Area, a.Category, a.Bases);
            return new SearchProviderPair(a.Area, provider, new SearchProviderSetting { FullName = $"{provider.GetType().FullName}[{a.Area}]", IsEnabled = true, SortIndex = i * 10 });
        }).ToList();
    }
}

namespace EPiServer.StandIn
{
    public class ContentSearchProvider(ContentStore store, IUrlResolver urlResolver, string area, string category, string[] bases) : ISearchProvider
    {
        public string Area => area;
        public string Category => category;

        /// <summary>
        /// Every language branch of content of this area whose name contains the search text, below the "searchRoots" id (when given)
        /// and, with "filterOnDeleted", not in the wastebasket; at most MaxResults hits.
        /// </summary>
        public IEnumerable<SearchResult> Search(Query query)
        {
            var root = query.Parameters.TryGetValue("searchRoots", out var r) ? r as int? : null;
            var skipDeleted = query.Parameters.TryGetValue("filterOnDeleted", out var d) && d is true;
            var hits = new List<(ContentStore.Item Item, ContentStore.Version Version)>();
            lock (store.Sync)
            {
                var wasteBasket = store.GetRoot("wasteBasket")?.ID ?? 0;
                foreach (var item in store.Items.Values.Where(i => bases.Contains(i.Type.Base)).OrderBy(i => i.SortIndex))
                {
                    if ((root != null && !store.IsUnder(item, root.Value)) || (skipDeleted && store.IsUnder(item, wasteBasket)))
                        continue;
                    hits.AddRange(store.ExistingLanguages(item).Select(l => ContentStore.Primary(item, l))
                        .Where(v => string.IsNullOrEmpty(query.SearchQuery) || (v.Name ?? "").Contains(query.SearchQuery, StringComparison.OrdinalIgnoreCase))
                        .Select(v => (item, v)));
                }
            }
            return hits.Take(query.MaxResults).Select(hit => Result(hit.Item, hit.Version)).ToList();
        }

        private SearchResult Result(ContentStore.Item item, ContentStore.Version version)
        {
            var result = new SearchResult
            {
                Title = version.Name,
                Language = version.Language.Name,
                IconCssClass = "epi-resourceIcon epi-resourceIcon-" + item.Type.Base.ToLowerInvariant(),
                PreviewText = item.Type.DisplayName,
                Url = urlResolver.GetUrl(new ContentReference(item.Id), version.Language.Name, new UrlResolverArguments())
            };
            result.Metadata["Id"] = new ContentReference(item.Id).ToString();
            result.Metadata["LanguageBranch"] = version.Language.Name;
            result.ToolTipElements.Add(new ToolTipElement("ID", item.Id.ToString()));
            result.ToolTipElements.Add(new ToolTipElement("Type", item.Type.DisplayName));
            result.ToolTipElements.Add(new ToolTipElement("Status", version.Status.ToString()));
            return result;
        }
    }
}

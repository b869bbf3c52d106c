// Stand-in for EPiServer.Shell.Search (search providers, queries and results) and EPiServer.Shell.Web.Mvc.Html.ToolTipElement.
using EPiServer.Shell.Web.Mvc.Html;

namespace EPiServer.Shell.Search
{
    public interface ISearchProvider
    {
        string Area { get; }
        string Category { get; }
        IEnumerable<SearchResult> Search(Query query);
    }

    public class SearchProviderSetting
    {
        public string FullName { get; set; }
        public bool IsEnabled { get; set; }
        public int SortIndex { get; set; }
    }

    public class SearchProviderPair
    {
        public SearchProviderPair(string providerKey, ISearchProvider provider, SearchProviderSetting setting)
        {
            ProviderKey = providerKey;
            Provider = provider;
            Setting = setting;
        }

        public string ProviderKey { get; }
        public ISearchProvider Provider { get; }
        public SearchProviderSetting Setting { get; }
    }

    public interface ISearchProviderManager { IEnumerable<SearchProviderPair> GetProviderPairs(); }

    public class Query
    {
        public Query(string searchQuery, int maxResults, IDictionary<string, object> parameters)
        {
            SearchQuery = searchQuery;
            MaxResults = maxResults;
            Parameters = parameters;
        }

        public string SearchQuery { get; }
        public int MaxResults { get; }
        public IDictionary<string, object> Parameters { get; }
    }

    public class SearchResult
    {
        public string Title { get; set; }
        public string Language { get; set; }
        public string IconCssClass { get; set; }
        public string PreviewText { get; set; }
        public string Url { get; set; }
        public IDictionary<string, string> Metadata { get; } = new Dictionary<string, string>();
        public ICollection<ToolTipElement> ToolTipElements { get; } = new List<ToolTipElement>();
    }
}

namespace EPiServer.Shell.Web.Mvc.Html
{
    public class ToolTipElement(string label, string value)
    {
        public string Label { get; } = label;
        public string Value { get; } = value;
    }
}

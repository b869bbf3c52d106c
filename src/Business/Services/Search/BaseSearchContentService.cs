/*
 * Finds content items of one kind through the CMS shell search, limited to a site root and
 * optionally to one language. A subclass picks the search provider by overriding GetProvider,
 * usually through SelectProvider with its area name. Both public methods resolve the root through
 * the content service and share the private Search, which queries the provider, filters the hits
 * by language and pages them. SearchDetails turns the hits into display models with the model
 * builder, while Search reads each hit's Id and LanguageBranch metadata and loads the full item
 * from the content service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Core;
using EPiServer.Logging;
using EPiServer.ServiceLocation;
using EPiServer.Shell.Search;
using EPiServer.Shell.Web.Mvc.Html;
using Lanvodex.Translation.Core.Business.Adapters;
using Lanvodex.Translation.Core.Models;
using Lanvodex.Translation.Core.Models.Parameters;

namespace Lanvodex.Translation.Core.Business.Services.Search;

public abstract class BaseSearchContentService<T> : ISearchContentService<T> where T : LocalizableContentModel
{
    /// <summary>
    /// Multiplier on the requested page end when a locale is given, because hits in other languages
    /// are dropped only after the provider returns them.
    /// </summary>
    public const int AvgLocaleCountResult = 15;
    /// <summary>
    /// Upper bound on the number of hits asked of the provider, whatever the page size.
    /// </summary>
    public const int MaxCountResult = 1000;

    private static readonly ILogger logger = LogManager.GetLogger();
    private readonly IContentService<T> contentService;

    private readonly ISearchProviderModelBuilder searchProviderModelBuilder;
    private readonly ISearchProvidersManagerAdapter searchProvidersManagerAdapter;

    protected BaseSearchContentService(ISearchProviderManager searchProvidersManager,
        ISearchProviderModelBuilder searchProviderModelBuilder,
        IContentService<T> contentService, IAdapterFactory adapterFactory)
    {
        searchProvidersManagerAdapter = adapterFactory.SearchProvidersManagerAdapter(searchProvidersManager);
        this.searchProviderModelBuilder = searchProviderModelBuilder;
        this.contentService = contentService;
    }

    public IEnumerable<SearchResultModel> SearchDetails(string term, string locale, Guid? siteId,
        Pagination pagination)
    {
        logger.Debug($"Search details for term=\"{term}\" locale=\"{locale}\"");

        var searchRoot = contentService.GetRoot(siteId);
        var searchResults = Search(searchRoot, term, locale, pagination);

        // Deferred: hits are mapped only as the caller enumerates them.
        return searchResults.Select(searchProviderModelBuilder.Build);
    }

    public IEnumerable<T> Search(string term, string locale, Guid? siteId, Pagination pagination)
    {
        logger.Debug($"Search by term=\"{term}\" locale=\"{locale}\"");

        var searchRoot = contentService.GetRoot(siteId);
        // Hits without Id metadata are dropped, and a missing LanguageBranch is passed on as a
        // null locale.
        var ids = Search(searchRoot, term, locale, pagination)
            .Select(x => new { Id = GetId(x), Locale = GetLocale(x) })
            .Where(x => x.Id != null);

        // One content-service lookup per remaining hit, made lazily during enumeration.
        return ids.Select(x => contentService.Get(x.Id, x.Locale));
    }

    /// <summary>
    /// Returns the requested page, or an empty sequence when no provider matches. Paging runs after
    /// the locale filter, so Offset and Limit count only hits in the requested language.
    /// </summary>
    private IEnumerable<SearchResult> Search(ContentReference root, string term, string locale, Pagination pagination)
    {
        var searchProvider = GetProvider();

        if (searchProvider == null)
        {
            return Enumerable.Empty<SearchResult>();
        }

        var parameters = new Dictionary<string, object>
        {
            { "filterOnDeleted", true },
            { "filterOnCulture", false },
            { "searchRoots", root?.ID },
            { "providerId", searchProvider.ProviderKey },
            { "searchQuery", term }
        };

        // Example: Offset 20, Limit 10 and locale "de" ask for min(30 × 15, 1000) = 450 hits, and
        // a null locale asks for 30. When fewer than Offset + Limit hits in the locale come back,
        // the page is short or empty.
        var searchCount = Math.Min((pagination.Offset + pagination.Limit) * (locale == null ? 1 : AvgLocaleCountResult),
            MaxCountResult);

        var query = new Query(term, searchCount, parameters);
        // A null result from the provider counts as no hits.
        var result = searchProvider.Provider.Search(query) ?? Enumerable.Empty<SearchResult>();

        return result.Where(FilterByLocale(locale)).GetPaged(pagination);
    }

    public abstract SearchProviderPair GetProvider();

    /// <summary>
    /// Returns the enabled provider whose Area matches area, ignoring case, with the lowest
    /// SortIndex, or null when none matches. A null list from the adapter counts as empty.
    /// </summary>
    protected SearchProviderPair SelectProvider(string area)
    {
        var providers = searchProvidersManagerAdapter.GetProviderPairs() ??
                        Enumerable.Empty<SearchProviderPair>();

        return providers
            .Where(x => x.Setting.IsEnabled)
            .Where(x =>
                string.Equals(x.Provider.Area, area, StringComparison.InvariantCultureIgnoreCase))
            .OrderBy(x => x.Setting.SortIndex)
            .FirstOrDefault();
    }

    /// <summary>
    /// A null, empty or whitespace locale keeps every hit. Otherwise a hit needs metadata whose
    /// LanguageBranch equals locale, ignoring case.
    /// </summary>
    private static Func<SearchResult, bool> FilterByLocale(string locale)
    {
        return result => string.IsNullOrWhiteSpace(locale) || result.Metadata != null &&
            string.Equals(GetLocale(result), locale, StringComparison.InvariantCultureIgnoreCase);
    }

    private static string GetId(SearchResult result)
    {
        return GetMetadata(result, "Id");
    }

    private static string GetLocale(SearchResult result)
    {
        return GetMetadata(result, "LanguageBranch");
    }

    /// <summary>
    /// Null when the hit has no metadata or the key is absent.
    /// </summary>
    private static string GetMetadata(SearchResult result, string key)
    {
        return result.Metadata == null || !result.Metadata.TryGetValue(key, out var value) ? null : value;
    }
}

/// <summary>
/// Copies shell search provider and result data field by field into the module's own models.
/// Tooltip elements are mapped lazily through the private Build.
/// </summary>
[ServiceConfiguration(typeof(ISearchProviderModelBuilder))]
public class SearchProviderModelBuilder : ISearchProviderModelBuilder
{
    public SearchProviderModel Build(SearchProviderPair searchProvider)
    {
        return new SearchProviderModel
        {
            ProviderKey = searchProvider.ProviderKey,
            FullName = searchProvider.Setting.FullName,
            Enabled = searchProvider.Setting.IsEnabled,
            SortIndex = searchProvider.Setting.SortIndex,
            Area = searchProvider.Provider.Area,
            Category = searchProvider.Provider.Category
        };
    }

    public SearchResultModel Build(SearchResult result)
    {
        return new SearchResultModel
        {
            Title = result.Title,
            Language = result.Language,
            IconCssClass = result.IconCssClass,
            Metadata = result.Metadata,
            PreviewText = result.PreviewText,
            Url = result.Url,
            ToolTipElements = result.ToolTipElements.Select(Build)
        };
    }

    private static SearchResultTooltipModel Build(ToolTipElement element)
    {
        return new SearchResultTooltipModel
        {
            Label = element.Label,
            Value = element.Value
        };
    }
}

/*
 * Builds the system description returned for a request. It gathers the site resolved from the
 * request, its enabled languages with the public start-page URL for each, and which content search
 * providers are configured. It adds the site definitions from the repository, feature flags, and
 * assembly and runtime versions. Each Get*SearchProvider method asks one content search service
 * for its provider and maps it through ISearchProviderModelBuilder, returning null when none is
 * configured. The host and locale URL helpers log warnings and yield null rather than failing when
 * data is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.Shell.Search;
using EPiServer.Web;
using EPiServer.Web.Routing;
using EPiServer.Logging;
using EPiServer.ServiceLocation;
using Microsoft.AspNetCore.Http;
using Lanvodex.Translation.Core.Business.Adapters;
using Lanvodex.Translation.Core.Business.Services.Search;
using Lanvodex.Translation.Core.Business.Services.Search.Content;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.SystemInfo
{
    [ServiceConfiguration(typeof(ISystemInfoService))]
    public class SystemInfoService : ISystemInfoService
    {
        private static readonly ILogger logger = LogManager.GetLogger();

        private readonly ISiteDefinitionResolverAdapter siteDefinitionResolverAdapter;
        private readonly ILanguageBranchRepository languageBranchRepository;
        private readonly IUrlResolver urlResolver;
        private readonly ISearchProvidersManagerAdapter searchProvidersManager;
        private readonly ISearchProviderModelBuilder searchProviderModelBuilder;
        private readonly IPageContentSearchService pageContentSearchService;
        private readonly IBlockContentSearchService blockContentSearchService;
        private readonly IMediaContentSearchService mediaContentSearchService;
        private readonly ICatalogContentSearchService catalogContentSearchService;
        private readonly ICustomContentSearchService customContentSearchService;
        private readonly ICatalogAssemblyProvider catalogAssemblyProvider;
        private readonly ISiteDefinitionRepository siteDefinitionRepository;

        public SystemInfoService(
            ISiteDefinitionResolver siteDefinitionResolver,
            ILanguageBranchRepository languageBranchRepository,
            IUrlResolver urlResolver,
            IAdapterFactory adapterFactory,
            ISearchProviderManager searchProvidersManager,
            ISearchProviderModelBuilder searchProviderModelBuilder,
            IPageContentSearchService pageContentSearchService,
            IBlockContentSearchService blockContentSearchService,
            IMediaContentSearchService mediaContentSearchService,
            ICatalogContentSearchService catalogContentSearchService,
            ICustomContentSearchService customContentSearchService,
            ICatalogAssemblyProvider catalogAssemblyProvider,
            ISiteDefinitionRepository siteDefinitionRepository)
        {
            this.languageBranchRepository = languageBranchRepository;
            this.urlResolver = urlResolver;

            // The resolver and provider manager are used only through adapters made by the
            // factory; the raw instances are not kept.
            siteDefinitionResolverAdapter = adapterFactory.SiteDefinitionResolver(siteDefinitionResolver);
            this.searchProvidersManager = adapterFactory.SearchProvidersManagerAdapter(searchProvidersManager);
            this.searchProviderModelBuilder = searchProviderModelBuilder;
            this.pageContentSearchService = pageContentSearchService;
            this.blockContentSearchService = blockContentSearchService;
            this.mediaContentSearchService = mediaContentSearchService;
            this.catalogContentSearchService = catalogContentSearchService;
            this.customContentSearchService = customContentSearchService;
            this.catalogAssemblyProvider = catalogAssemblyProvider;
            this.siteDefinitionRepository = siteDefinitionRepository;
        }

        public SystemInfoModel GetInfo(HttpRequest request)
        {
            // The site resolved from the request supplies the hosts, site URL and start page that
            // everything below depends on.
            var siteDefinition = siteDefinitionResolverAdapter.Get(request);

            // This is a deferred query; the ToList in the model constructor call below enumerates
            // it once.
            var locales = languageBranchRepository.ListEnabled().Select(x => x.Culture);
            // The default language is the first enabled branch in repository order, passed on as
            // its culture name.
            var language = languageBranchRepository.LoadFirstEnabledBranch().Culture;

            var primaryHost = GetPrimaryHost(siteDefinition.Hosts);

            // A missing host is only logged; the host name and URL passed to the model are then
            // null.
            if (primaryHost == null)
            {
                logger.Warning($"There are no primary/unknown hosts for siteUrl=\"{siteDefinition.SiteUrl}\"");
            }

            // Each flag calls GetProvider again rather than reusing the Get*SearchProvider
            // results, and checks only whether a provider is configured.
            var searchInfoModel = new SearchInfoModel
            {
                PageEnabled = pageContentSearchService.GetProvider() != null,
                BlockEnabled = blockContentSearchService.GetProvider() != null,
                MediaEnabled = mediaContentSearchService.GetProvider() != null,
                CatalogEnabled = catalogContentSearchService.GetProvider() != null,
                CustomEnabled = customContentSearchService.GetProvider() != null
            };

            return new SystemInfoModel(
                siteDefinition.SiteUrl.AbsoluteUri,
                language.ToString(),
                locales.Select(locale => new LocaleRootUrlModel(locale.ToString(), GetLocaleRootUrl(siteDefinition.SiteUrl, locale, siteDefinition.StartPage))).ToList(),
                searchInfoModel,
                primaryHost?.Name,
                primaryHost?.Url?.AbsoluteUri,
                GetSiteDefinitions(),
                GetFeatures())
            {
                // Version comes from the assembly that holds SystemInfoModel. The Commerce version
                // is null when the catalog assembly provider finds no assembly or version.
                Version = typeof(SystemInfoModel).Assembly.GetName().Version!.ToString(),
                EPiServerVersion = typeof(PageData).Assembly.GetName().Version!.ToString(),
                EPiServerCommerceVersion = catalogAssemblyProvider.GetAssemblyName()?.Version?.ToString(),
                FrameworkVersion = RuntimeInformation.FrameworkDescription
            };
        }

        public SearchProviderModel GetPageSearchProvider()
        {
            var searchProviderPair = pageContentSearchService.GetProvider();
            // Null when no page provider is configured; the four getters below follow the same
            // pattern for their content kind.
            return searchProviderPair != null ? searchProviderModelBuilder.Build(searchProviderPair) : null;
        }

        public SearchProviderModel GetBlockSearchProvider()
        {
            var searchProviderPair = blockContentSearchService.GetProvider();
            return searchProviderPair != null ? searchProviderModelBuilder.Build(searchProviderPair) : null;
        }

        public SearchProviderModel GetMediaSearchProvider()
        {
            var searchProviderPair = mediaContentSearchService.GetProvider();
            return searchProviderPair != null ? searchProviderModelBuilder.Build(searchProviderPair) : null;
        }

        public SearchProviderModel GetCatalogSearchProvider()
        {
            var searchProviderPair = catalogContentSearchService.GetProvider();
            return searchProviderPair != null ? searchProviderModelBuilder.Build(searchProviderPair) : null;
        }

        public SearchProviderModel GetCustomSearchProvider()
        {
            var searchProviderPair = customContentSearchService.GetProvider();
            return searchProviderPair != null ? searchProviderModelBuilder.Build(searchProviderPair) : null;
        }

        public IEnumerable<SearchProviderModel> GetSearchProviders()
        {
            // Lazily maps every provider pair the manager reports, so the builder runs each time
            // the result is enumerated.
            return searchProvidersManager.GetProviderPairs().Select(searchProviderModelBuilder.Build);
        }

        public IEnumerable<SiteDefinitionModel> GetSiteDefinitions()
        {
            // Materialized so the model gets a fixed list of all listed sites, not only the one
            // serving the request.
            return siteDefinitionRepository.List().Select(x => new SiteDefinitionModel(x)).ToList();
        }

        public FeatureSupport GetFeatures()
        {
            // NOTE: Below features are always available for our version.
            return new FeatureSupport
            {
                Commerce = catalogAssemblyProvider.GetAssemblyName()?.Version != null,
                Sites = true,
                MediaTranslation = true,
                CustomAssetType = true,
                AssetFolder = true
            };
        }

        private static HostDefinition? GetPrimaryHost(IEnumerable<HostDefinition> hosts)
        {
            var hostsList = hosts.ToList();
            // Prefers a Primary host, falls back to the first Undefined one, and drops a wildcard
            // "*" host. A Primary host named "*" yields null even if a named Undefined host
            // exists.
            var hostDefinition = hostsList.FirstOrDefault(x => x.Type == HostDefinitionType.Primary) ??
                          hostsList.FirstOrDefault(x => x.Type == HostDefinitionType.Undefined);
            return hostDefinition != null && hostDefinition.Name != "*" ? hostDefinition : null;
        }

        private string? GetLocaleRootUrl(Uri baseUri, System.Globalization.CultureInfo locale, ContentReference? startPage)
        {
            // Without a start page no locale URL can be built, so the locale gets a null root URL.
            if (ContentReference.IsNullOrEmpty(startPage))
            {
                logger.Warning($"Start page reference is not set for siteURL=\"{baseUri.AbsoluteUri}\"");
                return null;
            }

            // Resolves the start page in the given culture name, such as "sv", outside edit mode.
            var url = urlResolver.GetUrl(startPage, locale.Name, new UrlResolverArguments
            {
                ContextMode = ContextMode.Default,  // Find the public URL for the specified content
                ForceCanonical = true               // Generate absolute URLs when calling GetUrl
            });

            // NOTE: Uri.Create(UriKind.Absolute) returns false for relative URLs.
            if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out var urlInfo) && urlInfo?.IsAbsoluteUri != true)
            {
                // Reached when the URL is empty or cannot be parsed at all, because && binds
                // tighter than ||. The unresolved value, possibly null or empty, is returned
                // unchanged.
                logger.Warning($"Couldn't find URL for pageID=\"{startPage}\" locale=\"{locale}\"");
                return url;
            }

            // A relative result such as "/sv/" takes the scheme and host of the site URL, while an
            // absolute result is kept unchanged.
            var absoluteLocaleUrl = new Uri(baseUri, urlInfo);
            logger.Information($" URL for pageID=\"{startPage}\" locale=\"{locale}\" is \"{absoluteLocaleUrl.AbsoluteUri}\"");
            return absoluteLocaleUrl.AbsoluteUri;
        }
    }
}

/*
 * Gathers site and environment details for a request: the site URL, each enabled culture with the
 * start page's absolute URL in it, a usable host, which content search providers are available,
 * and assembly and runtime versions. Site resolution and the provider list go through adapters
 * that the factory builds in the constructor. The page, block and catalog search services each
 * report their own provider, which sets the enabled flags and answers the single-provider lookups.
 * Helpers pick the host and turn the start page's URL into an absolute one against the site URL,
 * logging a warning when either can't be found.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Web;
using EPiServer.Commerce.Catalog.ContentTypes;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.Logging;
using EPiServer.ServiceLocation;
using EPiServer.Shell.Search;
using EPiServer.Web;
using EPiServer.Web.Routing;
using Lanvodex.Translation.Core.Business.Adapters;
using Lanvodex.Translation.Core.Business.Services.Search;
using Lanvodex.Translation.Core.Business.Services.Search.Content;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.System
{
    [ServiceConfiguration(typeof(ISystemInfoService), Lifecycle = ServiceInstanceScope.Singleton)]
    public class SystemInfoService : ISystemInfoService
    {
        private readonly ISiteDefinitionResolverAdapter siteDefinitionResolverAdapter;
        private readonly ILanguageBranchRepository languageBranchRepository;
        private readonly IUrlResolver urlResolver;
        private readonly ISearchProvidersManagerAdapter searchProvidersManager;
        private readonly ISearchProviderModelBuilder searchProviderModelBuilder;
        private readonly IPageContentSearchService pageContentSearchService;
        private readonly IBlockContentSearchService blockContentSearchService;
        private readonly ICatalogContentSearchService catalogContentSearchService;

        /// <summary>
        /// The resolver and the providers manager are wrapped by the adapter factory and used only
        /// through those adapters; the other dependencies are stored as they are.
        /// </summary>
        public SystemInfoService(
             ISiteDefinitionResolver siteDefinitionResolver,
            ILanguageBranchRepository languageBranchRepository,
            IUrlResolver urlResolver,
            IAdapterFactory adapterFactory,
            SearchProvidersManager searchProvidersManager,
            ISearchProviderModelBuilder searchProviderModelBuilder,
            IPageContentSearchService pageContentSearchService,
            IBlockContentSearchService blockContentSearchService,
            ICatalogContentSearchService catalogContentSearchService
            )
        {
            this.languageBranchRepository = languageBranchRepository;
            this.urlResolver = urlResolver;            
            this.siteDefinitionResolverAdapter = adapterFactory.SiteDefinitionResolver(siteDefinitionResolver);
            this.searchProvidersManager = adapterFactory.SearchProvidersManagerAdapter(searchProvidersManager);
            this.searchProviderModelBuilder = searchProviderModelBuilder;
            this.pageContentSearchService = pageContentSearchService;
            this.blockContentSearchService = blockContentSearchService;
            this.catalogContentSearchService = catalogContentSearchService;
        }

        public SystemInfoModel GetInfo(HttpRequestBase requestBase)
        {
            var siteDefinition = siteDefinitionResolverAdapter.Get(requestBase);

            // One entry per enabled language branch; each becomes a LocaleRootUrlModel below.
            var locales = languageBranchRepository.ListEnabled().Select(x => x.Culture);

            // The first enabled branch is reported as the default locale.
            var defaultLocale = languageBranchRepository.LoadFirstEnabledBranch().Culture;

            var host = GetPrimaryHost(siteDefinition.Hosts);

            // A missing host is only logged; the model still gets built, with null host name and
            // URL.
            if (host == null)
                logger.Warning(
                    $"There are no primary/unknown hosts for siteUrl=\"{siteDefinition.SiteUrl}\"");

            // Each flag is true when that service currently has a provider, the same test the
            // Get*SearchProvider methods use before building a model.
            var searchInfo = new SearchInfoModel
            {
                PageEnabled = pageContentSearchService.GetProvider() != null,
                BlockEnabled = blockContentSearchService.GetProvider() != null,
                CatalogEnabled = catalogContentSearchService.GetProvider() != null
            };

            // The site URL also serves as the base for each locale's root URL, so relative
            // start-page URLs come out absolute.
            return new SystemInfoModel(siteDefinition.SiteUrl.AbsoluteUri,
                    defaultLocale.ToString(),
                    locales
                        .Select(locale =>
                            new LocaleRootUrlModel(locale.ToString(), GetLocaleRootUrl(siteDefinition.SiteUrl, locale))).ToList(),
                    searchInfo,
                    host?.Name, host?.Url?.AbsoluteUri)
            {
                // Versions come from the assemblies that define these types, so they show what is
                // loaded at run time.
                Version = typeof(SystemInfoModel).Assembly.GetName().Version.ToString(),
                EPiServerVersion = typeof(PageData).Assembly.GetName().Version.ToString(),
                EPiServerCommerceVersion = typeof(CatalogContentBase).Assembly.GetName().Version.ToString(),
                FrameworkVersion = RuntimeInformation.FrameworkDescription
            };
        }

        /// <summary>
        /// Returns null rather than throwing when no page search provider is configured.
        /// </summary>
        public SearchProviderModel GetPageSearchProvider()
        {
            var pair = pageContentSearchService.GetProvider();

            if (pair != null)
                return searchProviderModelBuilder.Build(pair);

            return null;
        }

        public SearchProviderModel GetBlockSearchProvider()
        {
            var pair = blockContentSearchService.GetProvider();

            if (pair != null)
                return searchProviderModelBuilder.Build(pair);

            return null;
        }

        public SearchProviderModel GetCatalogSearchProvider()
        {
            var pair = catalogContentSearchService.GetProvider();

            if (pair != null)
                return searchProviderModelBuilder.Build(pair);

            return null;
        }

        public IEnumerable<SearchProviderModel> GetSearchProviders()
        {
            // Build runs lazily, once per provider pair, when the result is enumerated.
            return searchProvidersManager.GetProviderPairs().Select(searchProviderModelBuilder.Build);
        }

        /// <summary>
        /// One static logger is shared by all instances and by the static GetPrimaryHost.
        /// </summary>
        private static readonly ILogger logger = LogManager.GetLogger();

        /// <summary>
        /// Prefers the first Primary host and falls back to the first Undefined one; other host
        /// types are never chosen.
        /// </summary>
        private static HostDefinition GetPrimaryHost(IEnumerable<HostDefinition> hosts)
        {
            // Materialised once so that both FirstOrDefault passes read the same list.
            var allHosts = hosts.ToList();

            var host =
                allHosts.FirstOrDefault(x => x.Type == HostDefinitionType.Primary) ??
                allHosts.FirstOrDefault(x => x.Type == HostDefinitionType.Undefined);

            // A wildcard host named "*" is treated as no host. When nothing matched, host is null,
            // its name is null rather than "*", and null is returned anyway.
            return host?.Name != "*" ? host : null;
        }

        private string GetLocaleRootUrl(Uri baseUri, CultureInfo locale)
        {
            // Without a start page there is nothing to resolve, so the locale's URL is reported as
            // null.
            if (ContentReference.StartPage == null)
            {
                logger.Warning("Start page reference is not set for siteURL=\"" + baseUri.AbsoluteUri + "\"");
                return null;
            }

            // ForceCanonical and the default context mode ask for the public canonical URL in the
            // given culture, not an edit-mode one.
            var urlText = urlResolver.GetUrl(ContentReference.StartPage, locale.Name, new UrlResolverArguments
            {
                ContextMode = ContextMode.Default,
                ForceCanonical = true
            });

            // If TryCreate fails, rootUrl is null and the second test is true, so the branch runs
            // for an empty or unparseable URL text.
            if (string.IsNullOrEmpty(urlText)
                || (!Uri.TryCreate(urlText, UriKind.RelativeOrAbsolute, out var rootUrl)
                    && rootUrl?.IsAbsoluteUri != true))
            {
                logger.Warning($"Couldn't find URL for pageID=\"{ContentReference.StartPage}\" locale=\"{locale}\"");
                // In that case the raw text, possibly null or empty, is returned without being
                // made absolute.
                return urlText;
            }

            // A relative result such as "/en/" is combined with the site URL as the base. An
            // absolute result overrides the base and comes back unchanged.
            var absoluteUri = new Uri(baseUri, rootUrl);

            logger.Information($" URL for pageID=\"{ContentReference.StartPage}\" locale=\"{locale}\" is \"{absoluteUri.AbsoluteUri}\"");

            return absoluteUri.AbsoluteUri;
        }
    }
}

/*
 * Searches catalog content and returns CatalogModel items. It feeds the catalog content service to
 * the shared search base and picks the enabled provider for Constants.CatalogArea with the lowest
 * sort index. The class is registered as ICatalogContentSearchService.
 */
using EPiServer.ServiceLocation;
using EPiServer.Shell.Search;
using Lanvodex.Translation.Core.Business.Adapters;
using Lanvodex.Translation.Core.Business.Services.Catalog;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Search.Content;

[ServiceConfiguration(typeof(ICatalogContentSearchService))]
public class CatalogContentSearchService : BaseSearchContentService<CatalogModel>, ICatalogContentSearchService
{
    public CatalogContentSearchService(ISearchProviderManager searchProvidersManager,
        ISearchProviderModelBuilder searchProviderModelBuilder,
        ICatalogContentService contentService, IAdapterFactory adapterFactory)
        : base(
            searchProvidersManager,
            searchProviderModelBuilder, contentService, adapterFactory)
    {
    }

    public override SearchProviderPair GetProvider()
    {
        return SelectProvider(Constants.CatalogArea);
    }
}

/*
 * Searches pages and returns PageModel items, using the page content service as the source of
 * roots and items. The provider is the enabled one for Constants.PageArea with the lowest sort
 * index. The class is registered as IPageContentSearchService.
 */
using EPiServer.ServiceLocation;
using EPiServer.Shell.Search;
using Lanvodex.Translation.Core.Business.Adapters;
using Lanvodex.Translation.Core.Business.Services.Page;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Search.Content;

[ServiceConfiguration(typeof(IPageContentSearchService))]
public class PageContentSearchService : BaseSearchContentService<PageModel>, IPageContentSearchService
{
    public PageContentSearchService(ISearchProviderManager searchProvidersManager,
        ISearchProviderModelBuilder searchProviderModelBuilder,
        IPageContentService contentService, IAdapterFactory adapterFactory)
        : base(
            searchProvidersManager,
            searchProviderModelBuilder, contentService, adapterFactory)
    {
    }

    public override SearchProviderPair GetProvider()
    {
        return SelectProvider(Constants.PageArea);
    }
}

/*
 * Searches block content by plugging the block content service into the shared search base. The
 * provider is the enabled shell search provider for Constants.BlockArea with the lowest sort
 * index. The class is registered as the IBlockContentSearchService service.
 */
using EPiServer.ServiceLocation;
using EPiServer.Shell.Search;
using Lanvodex.Translation.Core.Business.Adapters;
using Lanvodex.Translation.Core.Business.Services.Block;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Search.Content;

[ServiceConfiguration(typeof(IBlockContentSearchService))]
public class BlockContentSearchService : BaseSearchContentService<TreeContentModel>, IBlockContentSearchService
{
    public BlockContentSearchService(ISearchProviderManager searchProvidersManager,
        ISearchProviderModelBuilder searchProviderModelBuilder,
        IBlockContentService contentService, IAdapterFactory adapterFactory)
        : base(
            searchProvidersManager,
            searchProviderModelBuilder, contentService, adapterFactory)
    {
    }

    public override SearchProviderPair GetProvider()
    {
        return SelectProvider(Constants.BlockArea);
    }
}

/*
 * Searches media content by giving the shared search base the media content service. It uses the
 * enabled shell search provider for Constants.MediaArea that has the lowest sort index. The class
 * is registered as IMediaContentSearchService.
 */
using EPiServer.ServiceLocation;
using EPiServer.Shell.Search;
using Lanvodex.Translation.Core.Business.Adapters;
using Lanvodex.Translation.Core.Business.Services.Media;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Search.Content;

[ServiceConfiguration(typeof(IMediaContentSearchService))]
public class MediaContentSearchService : BaseSearchContentService<TreeContentModel>, IMediaContentSearchService
{
    public MediaContentSearchService(ISearchProviderManager searchProvidersManager,
        ISearchProviderModelBuilder searchProviderModelBuilder,
        IMediaContentService contentService, IAdapterFactory adapterFactory)
        : base(
            searchProvidersManager,
            searchProviderModelBuilder, contentService, adapterFactory)
    {
    }

    public override SearchProviderPair GetProvider()
    {
        return SelectProvider(Constants.MediaArea);
    }
}

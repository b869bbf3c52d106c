/*
 * Searches custom content through the shared search base, backed by the custom content service. It
 * selects the enabled shell search provider registered for Constants.CustomArea with the lowest
 * sort index. The class is exposed as the ICustomContentSearchService service.
 */
using EPiServer.ServiceLocation;
using EPiServer.Shell.Search;
using Lanvodex.Translation.Core.Business.Adapters;
using Lanvodex.Translation.Core.Business.Services.Custom;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Search.Content;

[ServiceConfiguration(typeof(ICustomContentSearchService))]
public class CustomContentSearchService : BaseSearchContentService<TreeContentModel>,
    ICustomContentSearchService
{
    public CustomContentSearchService(ISearchProviderManager searchProvidersManager,
        ISearchProviderModelBuilder searchProviderModelBuilder,
        ICustomContentService contentService, IAdapterFactory adapterFactory)
        : base(
            searchProvidersManager,
            searchProviderModelBuilder, contentService, adapterFactory)
    {
    }

    public override SearchProviderPair GetProvider()
    {
        return SelectProvider(Constants.CustomArea);
    }
}

/*
 * Wraps EPiServer objects and services in this program's adapter interfaces, so callers work
 * against small interfaces rather than the platform types. Each method takes the platform object
 * and returns an adapter for it. UriSupportAdapter is the exception and takes no argument.
 * ContentVersionRepositoryAdapter calls this factory's ContentVersion method to wrap each version
 * it lists.
 */
using EPiServer;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.Shell.Search;
using EPiServer.Web;

namespace Lanvodex.Translation.Core.Business.Adapters;

public interface IAdapterFactory
{
    IContentVersion ContentVersion(ContentVersion contentVersion);
    IContentVersionRepositoryAdapter ContentVersionRepository(EPiServer.Core.IContentVersionRepository contentVersionRepository);
    IObjectAdapter ObjectAdapter(object content);
    ISiteDefinitionResolverAdapter SiteDefinitionResolver(ISiteDefinitionResolver siteDefinitionResolver);
    IUriSupportAdapter UriSupportAdapter();
    IContentTypeAdapter ContentTypeAdapter(ContentType contentType);
    ISearchProvidersManagerAdapter SearchProvidersManagerAdapter(ISearchProviderManager searchProvidersManager);
    IContentAdapter ContentAdapter(IContent content);
    ILanguageBranchRepositoryAdapter LanguageBranchRepositoryAdapter(ILanguageBranchRepository languageBranchRepository);
    IContentRepositoryAdapter ContentRepositoryAdapter(IContentRepository contentRepository);
}

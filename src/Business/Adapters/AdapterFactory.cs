/*
 * Creates adapter objects that wrap EPiServer types such as content, content versions, content
 * types, repositories, site definition resolvers and search provider managers, so callers work
 * with this namespace's interfaces instead of the platform types. Each method returns a new
 * adapter around the argument it receives. Only the URI support adapter wraps a dependency
 * injected into the factory itself. The factory is registered in the EPiServer service container
 * as transient, so each resolution yields a separate factory.
 */
using EPiServer;
using EPiServer.DataAbstraction;
using EPiServer.ServiceLocation;
using Lanvodex.Translation.Core.Business.Adapters.impl;

namespace Lanvodex.Translation.Core.Business.Adapters
{
    [ServiceConfiguration(typeof(IAdapterFactory), Lifecycle = ServiceInstanceScope.Transient)]
    public class AdapterFactory : IAdapterFactory
    {
        /// <summary>
        /// Injected once and reused by every UriSupportAdapter call, so all URI adapters from one
        /// factory share this instance.
        /// </summary>
        private readonly IUriSupport uriSupport;
        
        public AdapterFactory(IUriSupport uriSupport)
        {
            this.uriSupport = uriSupport;
        }

        public IContentVersion ContentVersion(ContentVersion contentVersion)
        {
            return new ContentVersionAdapter(contentVersion);
        }

        public IContentVersionRepositoryAdapter ContentVersionRepository(EPiServer.Core.IContentVersionRepository contentVersionRepository)
        {
            // Passes the factory itself along, so the repository adapter uses this factory's
            // creation methods rather than a separately resolved factory.
            return new ContentVersionRepositoryAdapter(contentVersionRepository, this);
        }

        public IObjectAdapter ObjectAdapter(object content)
        {
            return new ObjectAdapter(content);
        }

        public ISiteDefinitionResolverAdapter SiteDefinitionResolver(EPiServer.Web.ISiteDefinitionResolver siteDefinitionResolver)
        {
            return new SiteDefinitionResolverAdapter(siteDefinitionResolver);
        }

        public IUriSupportAdapter UriSupportAdapter()
        {
            return new UriSupportAdapter(uriSupport);
        }

        public IContentTypeAdapter ContentTypeAdapter(ContentType contentType)
        {
            return new ContentTypeAdapter(contentType);
        }

        public ISearchProvidersManagerAdapter SearchProvidersManagerAdapter(EPiServer.Shell.Search.ISearchProviderManager searchProvidersManager)
        {
            return new SearchProvidersManagerAdapter(searchProvidersManager);
        }

        public IContentAdapter ContentAdapter(EPiServer.Core.IContent content)
        {
            return new ContentAdapter(content);
        }

        public ILanguageBranchRepositoryAdapter LanguageBranchRepositoryAdapter(EPiServer.DataAbstraction.ILanguageBranchRepository languageBranchRepository)
        {
            return new LanguageBranchRepositoryAdapter(languageBranchRepository);
        }

        public IContentRepositoryAdapter ContentRepositoryAdapter(EPiServer.IContentRepository contentRepository)
        {
            return new ContentRepositoryAdapter(contentRepository);
        }
    }
}

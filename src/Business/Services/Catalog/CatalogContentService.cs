/*
 * Configures the generic content service for Commerce catalog content, supplying the catalog root,
 * model builder, filter and sort providers to the base class. The root comes from the catalog
 * assembly provider, and a missing root ends in an error stating that Commerce is not supported.
 * Unlike the block service it allows fast pagination. It ignores the site id, so every site shares
 * one catalog root.
 */
using System;
using EPiServer;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.ServiceLocation;
using Lanvodex.Translation.Core.Business.Adapters;
using Lanvodex.Translation.Core.Business.Services.Model;
using Lanvodex.Translation.Core.Business.Services.Model.PropertyCollection;
using Lanvodex.Translation.Core.Business.Services.Model.Version;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Catalog
{
    [ServiceConfiguration(typeof(ICatalogContentService), Lifecycle = ServiceInstanceScope.Transient)]
    public class CatalogContentService : BaseContentService<IContent, CatalogModel>, ICatalogContentService
    {
        /// <summary>
        /// Source of the catalog root link, which may come back null.
        /// </summary>
        private readonly ICatalogAssemblyProvider catalogAssemblyProvider;
        private readonly ICatalogContentModelBuilder contentModelBuilder;
        private readonly ICatalogContentFilterProvider catalogContentFilterProvider;
        private readonly ICatalogSortProvider catalogSortProvider;

        public CatalogContentService(
            IContentLoader contentLoader,
            EPiServer.Core.IContentVersionRepository contentVersionRepository,
            ProjectRepository projectRepository,
            IAdapterFactory adapterFactory,
            IVersionModelBuilder versionModelBuilder,
            IPropertyCollectionModelBuilderFactory propertyCollectionModelBuilderFactory,
            ICatalogContentModelBuilder contentModelBuilder,
            ICatalogAssemblyProvider catalogAssemblyProvider,
            ICatalogContentFilterProvider catalogContentFilterProvider,
            ICatalogSortProvider catalogSortProvider) :
            base(contentLoader, contentVersionRepository, projectRepository, adapterFactory, versionModelBuilder,
                 propertyCollectionModelBuilderFactory)
        {
            this.catalogAssemblyProvider = catalogAssemblyProvider;
            this.contentModelBuilder = contentModelBuilder;
            this.catalogContentFilterProvider = catalogContentFilterProvider;
            this.catalogSortProvider = catalogSortProvider;
        }

        public override ContentReference GetRoot(Guid? siteDefinitionId)
        {
            // A null root link is turned into NotSupportedException at once, so the base service
            // never receives a null root.
            ContentReference catalogRootLink = catalogAssemblyProvider.GetCatalogRootLink();

            return catalogRootLink ??
                   throw new NotSupportedException("EPiServer Commerce is not supported");
        }

        public override IContentServiceModelBuilder<IContent, CatalogModel> GetModelBuilder()
        {
            return contentModelBuilder;
        }

        public override IContentFilterProvider<CatalogModel> GetFilterProvider()
        {
            return catalogContentFilterProvider;
        }

        public override ISortProvider<CatalogModel> GetSortProvider()
        {
            return catalogSortProvider;
        }

        /// <summary>
        /// Fixed per service type: catalogs allow fast pagination, blocks do not.
        /// </summary>
        public override bool IsFastPaginationAllowed()
        {
            return true;
        }
    }
}

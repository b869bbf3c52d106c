/*
 * Supplies the media tree settings to the shared content service base class: the root to start
 * from, the filter provider, the merge model builder and the sort provider. The root is the
 * current site's global assets folder when no site is given, and otherwise the site assets folder
 * of the given site definition. It also reports to the base class that fast pagination isn't
 * allowed for media.
 */
using EPiServer;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.ServiceLocation;
using EPiServer.Web;
using Lanvodex.Translation.Core.Business.Adapters;
using Lanvodex.Translation.Core.Business.Services.Model;
using Lanvodex.Translation.Core.Business.Services.Model.PropertyCollection;
using Lanvodex.Translation.Core.Business.Services.Model.Version;
using Lanvodex.Translation.Core.Models;
using System;


namespace Lanvodex.Translation.Core.Business.Services.Media
{
    [ServiceConfiguration(typeof(IMediaContentService), Lifecycle = ServiceInstanceScope.Transient)]
    public class MediaContentService : BaseContentService<IContent, TreeContentModel>, IMediaContentService
    {
        private readonly IMediaContentMergeModelBuilder contentModelBuilder;

        private readonly IMediaContentFilterProvider mediaContentFilterProvider;

        private readonly IMediaSortProvider mediaSortProvider;

        private readonly ISiteDefinitionRepository siteDefinitionRepository;

        public MediaContentService(IContentLoader contentLoader,
                                   IContentVersionRepository contentVersionRepository,
                                   ProjectRepository projectRepository,
                                   IAdapterFactory adapterFactory,
                                   IVersionModelBuilder versionModelBuilder,
                                   IPropertyCollectionModelBuilderFactory propertyCollectionModelBuilderFactory,
                                   IMediaContentMergeModelBuilder contentModelBuilder,
                                   IMediaContentFilterProvider mediaContentFilterProvider,
                                   IMediaSortProvider mediaSortProvider,
                                   ISiteDefinitionRepository siteDefinitionRepository)
            : base(contentLoader, contentVersionRepository, projectRepository, adapterFactory, versionModelBuilder, propertyCollectionModelBuilderFactory)
        {
            this.contentModelBuilder = contentModelBuilder;
            this.mediaContentFilterProvider = mediaContentFilterProvider;
            this.mediaSortProvider = mediaSortProvider;
            this.siteDefinitionRepository = siteDefinitionRepository;
        }

        public override ContentReference GetRoot(Guid? siteDefinitionId)
        {
            // Without a site id, the current site definition is used, and its global assets root
            // is returned rather than a site-specific folder.
            if (!siteDefinitionId.HasValue)
            {
                return SiteDefinition.Current.GlobalAssetsRoot;
            }

            // With an id, the assets root that belongs to that site definition is returned.
            var siteDefinition = siteDefinitionRepository.Get(siteDefinitionId.Value);

            return siteDefinition.SiteAssetsRoot;
        }

        /// <summary>
        /// The base class gets the filter, builder and sort provider through these overrides, so
        /// changing what media lists show means changing the injected implementations.
        /// </summary>
        public override IContentFilterProvider<TreeContentModel> GetFilterProvider()
        {
            return mediaContentFilterProvider;
        }

        public override IContentServiceModelBuilder<IContent, TreeContentModel> GetModelBuilder()
        {
            return contentModelBuilder;
        }

        public override ISortProvider<TreeContentModel> GetSortProvider()
        {
            return mediaSortProvider;
        }

        /// <summary>
        /// Returning false tells the base class that fast pagination is not allowed for media
        /// lists.
        /// </summary>
        public override bool IsFastPaginationAllowed()
        {
            return false;
        }
    }
}

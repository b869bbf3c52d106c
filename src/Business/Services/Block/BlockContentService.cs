/*
 * Configures the generic content service for blocks: it names the tree root, hands the block
 * filter, sort provider and merge model builder to the base class, and disables fast pagination.
 * It also resolves the asset folder for a content link and returns it as a folder tree model
 * without property values, translating a platform not-found error into the plugin's own exception.
 * Listing and version behaviour otherwise comes from the base service.
 */
using System;
using EPiServer;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.Logging;
using EPiServer.ServiceLocation;
using EPiServer.Web;
using Lanvodex.Translation.Core.Business.Adapters;
using Lanvodex.Translation.Core.Business.Services.Model;
using Lanvodex.Translation.Core.Business.Services.Model.PropertyCollection;
using Lanvodex.Translation.Core.Business.Services.Model.Version;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Block
{
    [ServiceConfiguration(typeof(IBlockContentService), Lifecycle = ServiceInstanceScope.Transient)]
    public class BlockContentService : BaseContentService<IContent, TreeContentModel>, IBlockContentService
    {
        private readonly IBlockContentMergeModelBuilder contentModelBuilder;
        private readonly IBlockContentFilterProvider blockContentFilterProvider;
        private readonly IBlockSortProvider blockSortProvider;
        private readonly ISiteDefinitionRepository siteDefinitionRepository;
        private readonly IPropertyCollectionModelBuilderFactory propertyCollectionModelBuilderFactory;
        private readonly ContentAssetHelper contentAssetHelper;
        private readonly IFolderContentModelBuilder folderContentModelBuilder;

        /// <summary>
        /// Static, so one logger serves every transient instance.
        /// </summary>
        private static readonly ILogger logger = LogManager.GetLogger();

        public BlockContentService(
            IContentLoader contentLoader,
            EPiServer.Core.IContentVersionRepository contentVersionRepository,
            ProjectRepository projectRepository,
            IAdapterFactory adapterFactory,
            IVersionModelBuilder versionModelBuilder,
            IPropertyCollectionModelBuilderFactory propertyCollectionModelBuilderFactory,
            IBlockContentMergeModelBuilder contentModelBuilder,
            IBlockContentFilterProvider blockContentFilterProvider,
            IBlockSortProvider blockSortProvider,
            ISiteDefinitionRepository siteDefinitionRepository,
            ContentAssetHelper contentAssetHelper,
            IFolderContentModelBuilder folderContentModelBuilder)
            : base(contentLoader, contentVersionRepository, projectRepository,
                   adapterFactory, versionModelBuilder, propertyCollectionModelBuilderFactory)
        {
            this.contentModelBuilder = contentModelBuilder;
            this.blockContentFilterProvider = blockContentFilterProvider;
            this.blockSortProvider = blockSortProvider;
            this.siteDefinitionRepository = siteDefinitionRepository;
            this.propertyCollectionModelBuilderFactory = propertyCollectionModelBuilderFactory;
            this.contentAssetHelper = contentAssetHelper;
            this.folderContentModelBuilder = folderContentModelBuilder;
        }

        /// <summary>
        /// Without a site id the global block folder is the root; with one, the root is that site's
        /// assets folder.
        /// </summary>
        public override ContentReference GetRoot(Guid? siteDefinitionId)
        {
            if (!siteDefinitionId.HasValue)
            {
                return ContentReference.GlobalBlockFolder;
            }

            return siteDefinitionRepository.Get(siteDefinitionId.Value).SiteAssetsRoot;
        }

        public override IContentFilterProvider<TreeContentModel> GetFilterProvider()
        {
            return blockContentFilterProvider;
        }

        public override IContentServiceModelBuilder<IContent, TreeContentModel> GetModelBuilder()
        {
            // The merge builder lets the listing contain both blocks and folders.
            return contentModelBuilder;
        }

        public override ISortProvider<TreeContentModel> GetSortProvider()
        {
            return blockSortProvider;
        }

        /// <summary>
        /// Block listings opt out of fast pagination, unlike the catalog service, which allows it.
        /// </summary>
        public override bool IsFastPaginationAllowed()
        {
            return false;
        }

        public TreeContentModel GetAssetFolder(string contentLink)
        {
            logger.Information($"Requesting asset folder for id=\"{contentLink}\"");
            try
            {
                // Empty or unparseable links return null without any lookup.
                if (string.IsNullOrEmpty(contentLink)
                    || !ContentReference.TryParse(contentLink, out var contentReference))
                {
                    return null;
                }

                // The helper maps the content to its asset folder, which the folder builder then
                // turns into a tree model.
                var assetFolder = contentAssetHelper.GetAssetFolder(contentReference);
                // The NoProperties builder keeps property values out of the folder model.
                var propertyCollectionModelBuilder = this.propertyCollectionModelBuilderFactory.NoProperties();
                return folderContentModelBuilder.Build(assetFolder, propertyCollectionModelBuilder);
            }
            catch (ContentNotFoundException ex)
            {
                throw new Exceptions.ContentNotFoundException($"Couldn't find content id=\"{contentLink}\"", ex);
            }
        }
    }
}

/*
 * Page version of the generic content service. It hands the base class the page root, filter, sort
 * and model builder, and allows fast pagination. Without a site id, browsing starts at the global
 * root page; with one, it starts at that site's start page. GetAssetFolder resolves the asset
 * folder that belongs to a page and returns it as a tree node built by the folder builder with no
 * properties. The remaining constructor dependencies are passed to the base class.
 */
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
using System;
using static Lanvodex.Translation.Core.Models.ContentModelType;

namespace Lanvodex.Translation.Core.Business.Services.Page
{
	[ServiceConfiguration(typeof(IPageContentService), Lifecycle = ServiceInstanceScope.Transient)]
	public class PageContentService : BaseContentService<PageData, PageModel>, IPageContentService
	{
		private static readonly ILogger logger = LogManager.GetLogger();

		private readonly IPageContentModelBuilder contentModelBuilder;
		private readonly IPageContentFilterProvider pageContentFilterProvider;
		private readonly IPageSortProvider pageSortProvider;
		private readonly ISiteDefinitionRepository siteDefinitionRepository;
		/// <summary>
		/// Kept here as well as in the base so GetAssetFolder can request a builder that emits no
		/// properties.
		/// </summary>
		private readonly IPropertyCollectionModelBuilderFactory propertyCollectionModelBuilderFactory;
		private readonly ContentAssetHelper contentAssetHelper;
		private readonly IFolderContentModelBuilder folderContentModelBuilder;

		public PageContentService(IContentLoader contentLoader, IContentVersionRepository contentVersionRepository,
			ProjectRepository projectRepository, IAdapterFactory adapterFactory, IVersionModelBuilder versionModelBuilder,
			IPropertyCollectionModelBuilderFactory propertyCollectionModelBuilderFactory,
			IPageContentModelBuilder contentModelBuilder, IPageContentFilterProvider pageContentFilterProvider,
			IPageSortProvider pageSortProvider, ISiteDefinitionRepository siteDefinitionRepository,
			ContentAssetHelper contentAssetHelper, IFolderContentModelBuilder folderContentModelBuilder)
		: base(contentLoader, contentVersionRepository, projectRepository, adapterFactory, versionModelBuilder, propertyCollectionModelBuilderFactory)
		{
			this.contentModelBuilder = contentModelBuilder;
			this.pageContentFilterProvider = pageContentFilterProvider;
			this.pageSortProvider = pageSortProvider;
			this.siteDefinitionRepository = siteDefinitionRepository;
			this.propertyCollectionModelBuilderFactory = propertyCollectionModelBuilderFactory;
			this.contentAssetHelper = contentAssetHelper;
			this.folderContentModelBuilder = folderContentModelBuilder;
		}

		public override ContentReference GetRoot(Guid? siteDefinitionId)
		{
			if (!siteDefinitionId.HasValue)
			{
				return ContentReference.RootPage;
			}

			// The site's StartPage replaces the global root page, so the tree is scoped to that
			// site.
			var siteSetings = siteDefinitionRepository.Get(siteDefinitionId.Value);

			return siteSetings.StartPage;
		}

		public override IContentFilterProvider<PageModel> GetFilterProvider()
		{
			return pageContentFilterProvider;
		}

		public override IContentServiceModelBuilder<PageData, PageModel> GetModelBuilder()
		{
			return contentModelBuilder;
		}

		public override ISortProvider<PageModel> GetSortProvider()
		{
			return pageSortProvider;
		}

		public override bool IsFastPaginationAllowed()
		{
			// Pages opt in to the base class's fast pagination path.
			return true;
		}

		public TreeContentModel GetAssetFolder(string contentLink)
		{
			logger.Information($"Requesting asset folder for id=\"{contentLink}\"");

			try
			{
				// An empty or unparsable link returns null instead of throwing, so callers must
				// treat null as no folder.
				if (string.IsNullOrEmpty(contentLink) || !ContentReference.TryParse(contentLink, out var contentReference))
				{
					return null;
				}

				var folder = contentAssetHelper.GetAssetFolder(contentReference);
				// The NoProperties builder keeps the folder model light, since a tree node needs
				// no property values.
				var propertyModelBuilder = propertyCollectionModelBuilderFactory.NoProperties();

				return folderContentModelBuilder.Build(folder, propertyModelBuilder);
			}
			catch (ContentNotFoundException e)
			{
				// The CMS exception is rewrapped in the module's own type with the requested id,
				// keeping the original as inner exception, and other exceptions pass through
				// unchanged.
				throw new Exceptions.ContentNotFoundException("Couldn't find content id=\"" + contentLink + "\"", e);
			}
		}
	}
}

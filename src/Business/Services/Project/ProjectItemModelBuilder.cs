/*
 * Maps a project item to its API model, including a model of the item's content made by a builder
 * for that kind of content. GetItemModel loads the content, asks the object adapter for its
 * original type, and picks a builder whose registered base type that type derives from. The
 * registered types are page, block and media, plus a catalog base type when the catalog assembly
 * provider supplies one. Other content that implements IContent, ILocalizable and IVersionable
 * goes to the custom builder. Any other content, or content that cannot be found, yields a null
 * Item.
 */
using EPiServer;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.Logging;
using EPiServer.ServiceLocation;
using Lanvodex.Translation.Core.Business.Adapters;
using Lanvodex.Translation.Core.Business.Services.Block;
using Lanvodex.Translation.Core.Business.Services.Catalog;
using Lanvodex.Translation.Core.Business.Services.Custom;
using Lanvodex.Translation.Core.Business.Services.Media;
using Lanvodex.Translation.Core.Business.Services.Model;
using Lanvodex.Translation.Core.Business.Services.Model.PropertyCollection;
using Lanvodex.Translation.Core.Business.Services.Page;
using Lanvodex.Translation.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanvodex.Translation.Core.Business.Services.Project
{
	[ServiceConfiguration(typeof(IProjectItemModelBuilder))]
	public class ProjectItemModelBuilder : IProjectItemModelBuilder
	{
		private static readonly ILogger logger = LogManager.GetLogger();
		private readonly IContentLoader contentLoader;
		private readonly IPropertyCollectionModelBuilderFactory propertyCollectionModelBuilderFactory;
		private readonly IPageContentModelBuilder pageContentModelBuilder;
		private readonly ICatalogContentModelBuilder catalogContentModelBuilder;
		private readonly IBlockContentModelBuilder blockContentModelBuilder;
		private readonly IMediaContentModelBuilder mediaContentModelBuilder;
		private readonly ICustomContentModelBuilder customContentModelBuilder;
		private readonly IAdapterFactory adapterFactory;
		private readonly ICatalogAssemblyProvider catalogAssemblyProvider;

		public ProjectItemModelBuilder(
			IContentLoader contentLoader,
			IPropertyCollectionModelBuilderFactory propertyCollectionModelBuilderFactory,
			IPageContentModelBuilder pageContentModelBuilder,
			ICatalogContentModelBuilder catalogContentModelBuilder,
			IBlockContentModelBuilder blockContentModelBuilder,
			IMediaContentModelBuilder mediaContentModelBuilder,
			ICustomContentModelBuilder customContentModelBuilder,
			IAdapterFactory adapterFactory,
			ICatalogAssemblyProvider catalogAssemblyProvider
		) {
			this.contentLoader = contentLoader;
			this.propertyCollectionModelBuilderFactory = propertyCollectionModelBuilderFactory;
			this.pageContentModelBuilder = pageContentModelBuilder;
			this.catalogContentModelBuilder = catalogContentModelBuilder;
			this.blockContentModelBuilder = blockContentModelBuilder;
			this.mediaContentModelBuilder = mediaContentModelBuilder;
			this.customContentModelBuilder = customContentModelBuilder;
			this.adapterFactory = adapterFactory;
			this.catalogAssemblyProvider = catalogAssemblyProvider;
		}

		public ProjectItemModel Build(ProjectItem item) {
			// Only Item can be null here; Locale, ContentId and the other fields come straight
			// from the project item.
			return new ProjectItemModel {
				Id = item.ID,
				Locale = item.Language.Name,
				ProjectId = item.ProjectID,
				Category = item.Category,
				ContentId = item.ContentLink.ToString(),
				Item = GetItemModel(item)
			};
		}

		private ContentModel GetItemModel(ProjectItem item) {
			// Rebuilt on every call, so the catalog type lookup runs once per item built.
			var builderByType = new Dictionary<Type, IModelBuilder>(5) {
				{ typeof(PageData), pageContentModelBuilder },
				{ typeof(BlockData), blockContentModelBuilder },
				{ typeof(MediaData), mediaContentModelBuilder }
			};

			var catalogBaseType = catalogAssemblyProvider.GetCatalogBaseType();
			if (catalogBaseType != null)
				builderByType.Add(catalogBaseType, catalogContentModelBuilder);

			try {
				var content = contentLoader.Get<IContent>(item.ContentLink);
				var objectAdapter = adapterFactory.ObjectAdapter(content);

				// Matching uses the type the adapter reports, not content.GetType(), and a
				// subclass matches its registered base type through IsAssignableFrom.
				var contentType = objectAdapter.GetOriginalType();
				var key = builderByType.Keys.FirstOrDefault(key => key.IsAssignableFrom(contentType));
				if (key != null)
					return builderByType[key].Build(content, propertyCollectionModelBuilderFactory.NoProperties());

				// All three interfaces are required; content missing any one of them falls through
				// to a null model.
				if (typeof(IContent).IsAssignableFrom(contentType) &&
				    typeof(ILocalizable).IsAssignableFrom(contentType) &&
				    typeof(IVersionable).IsAssignableFrom(contentType)
				)
					return customContentModelBuilder.Build(content, propertyCollectionModelBuilderFactory.NoProperties());

				return null;
			} catch (ContentNotFoundException ex) {
				logger.Error($"Content id=\"{ex.ContentLink}\" was not found, so itemId=\"{item.ID}\" for projectId=\"{item.ProjectID}\" is empty");
				return null;
			}
		}
	}
}

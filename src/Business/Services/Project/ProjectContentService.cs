/*
 * Reads projects and their items for the translation API and adds content to a project. List
 * methods pass repository data through predicates from the injected filter providers, where a
 * blank or null term matches everything, then page the results and map them to models. Item lists
 * filter locale and category on raw ProjectItem objects first, then build models so that asset
 * name and content model type can be filtered on the built models. Every item left after the first
 * two filters is therefore built before paging. AddItem updates or creates an item keyed by
 * content and language, then reads the saved item back.
 */
using EPiServer;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.ServiceLocation;
using Lanvodex.Translation.Core.Business.Exceptions;
using Lanvodex.Translation.Core.Business.Services.Project.Search;
using Lanvodex.Translation.Core.Models;
using Lanvodex.Translation.Core.Models.Parameters;
using System.Collections.Generic;
using System.Linq;

namespace Lanvodex.Translation.Core.Business.Services.Project
{
	[ServiceConfiguration(typeof(IProjectContentService))]
	public class ProjectContentService : IProjectContentService
	{
		private readonly ProjectRepository projectRepository;
		private readonly IContentLoader contentLoader;
		private readonly IProjectModelBuilder projectModelBuilder;
		private readonly IProjectNameFilterProvider nameFilterProvider;
		private readonly IProjectStatusFilterProvider statusFilterProvider;
		private readonly IProjectItemModelBuilder projectItemModelBuilder;
		private readonly IProjectItemLocaleFilterProvider localeFilterProvider;
		private readonly IProjectItemCategoryFilterProvider categoryFilterProvider;
		private readonly IProjectItemAssetNameFilterProvider projectItemAssetNameFilterProvider;
		private readonly IProjectItemContentTypeFilterProvider projectItemContentTypeFilterProvider;

		public ProjectContentService(
			ProjectRepository projectRepository,
			IContentLoader contentLoader,
			IProjectModelBuilder projectModelBuilder,
			IProjectNameFilterProvider nameFilterProvider,
			IProjectStatusFilterProvider statusFilterProvider,
			IProjectItemModelBuilder projectItemModelBuilder,
			IProjectItemLocaleFilterProvider localeFilterProvider,
			IProjectItemCategoryFilterProvider categoryFilterProvider,
			IProjectItemAssetNameFilterProvider projectItemAssetNameFilterProvider,
			IProjectItemContentTypeFilterProvider projectItemContentTypeFilterProvider
		) {
			this.projectRepository = projectRepository;
			this.contentLoader = contentLoader;
			this.projectModelBuilder = projectModelBuilder;
			this.nameFilterProvider = nameFilterProvider;
			this.statusFilterProvider = statusFilterProvider;
			this.projectItemModelBuilder = projectItemModelBuilder;
			this.localeFilterProvider = localeFilterProvider;
			this.categoryFilterProvider = categoryFilterProvider;
			this.projectItemAssetNameFilterProvider = projectItemAssetNameFilterProvider;
			this.projectItemContentTypeFilterProvider = projectItemContentTypeFilterProvider;
		}

		/// <summary>
		/// A missing project becomes ProjectNotFoundException instead of a null model.
		/// </summary>
		public ProjectModel Get(int projectId) {
			var project = projectRepository.Get(projectId);
			if (project == null)
				throw new ProjectNotFoundException(projectId);

			return projectModelBuilder.Build(project);
		}

		/// <summary>
		/// The filters run before GetPaged and Build runs after it, so only the requested page is
		/// mapped; the query is deferred until the caller enumerates it.
		/// </summary>
		public IEnumerable<ProjectModel> GetList(string name, ProjectStatus? status, Pagination pagination) {
			return projectRepository.List()
				.Where(nameFilterProvider.Filter(name))
				.Where(statusFilterProvider.Filter(status))
				.GetPaged(pagination)
				.Select(projectModelBuilder.Build);
		}

		public ProjectItemModel GetItem(int projectId, int id) {
			// Scans all items of the project for the id; an unknown id, or one that belongs to
			// another project, throws ProjectItemNotFoundException.
			var projectItem = projectRepository.ListItems(projectId).FirstOrDefault(x => x.ID == id);
			if (projectItem == null)
				throw new ProjectItemNotFoundException(id);

			return projectItemModelBuilder.Build(projectItem);
		}

		public IEnumerable<ProjectItemModel> GetItems(int projectId, Pagination pagination, string locale = null, string category = null,
			string assetName = null, ContentModelType? contentModelType = null
		) {
			return projectRepository.ListItems(projectId)
				.Where(localeFilterProvider.Filter(locale))
				.Where(categoryFilterProvider.Filter(category))
				.Select(projectItemModelBuilder.Build)
				.Where(projectItemAssetNameFilterProvider.Filter(assetName))
				.Where(projectItemContentTypeFilterProvider.Filter(contentModelType))
				.GetPaged(pagination);
		}

		/// <summary>
		/// The steps are: check that the project exists, load the content, find an existing item
		/// for the same content and language, save a new or updated item, then reload it.
		/// </summary>
		public ProjectItemModel AddItem(int projectId, string assetId) {
			var project = projectRepository.Get(projectId);
			if (project == null)
				throw new ProjectNotFoundException(projectId);

			var parsedAssetId = ContentReference.Parse(assetId);
			var content = contentLoader.Get<IContent>(parsedAssetId);

			// Versions are ignored when matching, so any version of the same content in the same
			// language counts as the existing item; content that is not ILocale has a null
			// language here.
			var projectItem = projectRepository.ListItems(project.ID)
				.Where(x => x.ContentLink.ToReferenceWithoutVersion() == content.ContentLink.ToReferenceWithoutVersion()
				            && x.Language == (content as ILocale)?.Language)
				.FirstOrDefault();

			if (projectItem == null)
				projectItem = new ProjectItem(project.ID, content);
			else {
				// The stored item is cloned before it is changed, and it is repointed at the exact
				// version the asset id resolved to.
				projectItem = projectItem.CreateWritableClone();
				projectItem.ContentLink = content.ContentLink;
			}

			projectRepository.SaveItems(new[] { projectItem });

			// Reloads from the repository so the returned model reflects what was stored; this
			// match needs the exact ContentLink, version included, plus an equal Language.
			projectItem = projectRepository.ListItems(project.ID).FirstOrDefault(x => x.ContentLink == projectItem.ContentLink && Equals(x.Language, projectItem.Language));
			// Not finding the item just saved is reported as ProjectItemSavingException with both
			// ids.
			if (projectItem == null)
				throw new ProjectItemSavingException(projectId, assetId);

			return projectItemModelBuilder.Build(projectItem);
		}
	}
}

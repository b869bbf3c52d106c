/*
 * Returns a predicate over built item models that matches a case-insensitive substring of the
 * content model's name. A blank term matches everything; items without a model or name never match
 * a non-blank term.
 */
using EPiServer.ServiceLocation;
using Lanvodex.Translation.Core.Models;
using System;

namespace Lanvodex.Translation.Core.Business.Services.Project.Search
{
	[ServiceConfiguration(typeof(IProjectItemAssetNameFilterProvider))]
	public class ProjectItemAssetNameFilterProvider : IProjectItemAssetNameFilterProvider
	{
		public Func<ProjectItemModel, bool> Filter(string filterTerm) {
			return x => {
				if (string.IsNullOrWhiteSpace(filterTerm))
					return true;

				if (x.Item?.Name == null)
					return false;

				return x.Item.Name.IndexOf(filterTerm, StringComparison.InvariantCultureIgnoreCase) >= 0;
			};
		}
	}
}

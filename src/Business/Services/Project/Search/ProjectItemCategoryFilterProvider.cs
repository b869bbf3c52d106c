/*
 * Returns a predicate over raw project items that keeps whole-category matches ignoring case, e.g.
 * "abc" matches "ABC" but not "abcd"; a blank term keeps every item.
 */
using EPiServer.DataAbstraction;
using EPiServer.ServiceLocation;
using System;

namespace Lanvodex.Translation.Core.Business.Services.Project.Search
{
	[ServiceConfiguration(typeof(IProjectItemCategoryFilterProvider))]
	public class ProjectItemCategoryFilterProvider : IProjectItemCategoryFilterProvider
	{
		public Func<ProjectItem, bool> Filter(string filterTerm) {
			return item => {
				if (string.IsNullOrWhiteSpace(filterTerm))
					return true;

				return string.Equals(item.Category, filterTerm, StringComparison.InvariantCultureIgnoreCase);
			};
		}
	}
}

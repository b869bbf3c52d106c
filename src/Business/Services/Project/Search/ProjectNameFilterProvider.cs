/*
 * Returns a predicate that keeps projects whose name contains the term, ignoring case, e.g. "pro"
 * matches "My Project"; a blank term keeps every project.
 */
using EPiServer.DataAbstraction;
using EPiServer.ServiceLocation;
using System;

namespace Lanvodex.Translation.Core.Business.Services.Project.Search
{
	[ServiceConfiguration(typeof(IProjectNameFilterProvider))]
	public class ProjectNameFilterProvider : IProjectNameFilterProvider
	{
		public Func<EPiServer.DataAbstraction.Project, bool> Filter(string filterTerm) {
			return project => {
				if (string.IsNullOrWhiteSpace(filterTerm))
					return true;

				return project.Name.IndexOf(filterTerm, StringComparison.InvariantCultureIgnoreCase) >= 0;
			};
		}
	}
}

/*
 * Returns a predicate that keeps projects whose status equals the given one; a null status keeps
 * every project.
 */
using EPiServer.DataAbstraction;
using EPiServer.ServiceLocation;
using System;

namespace Lanvodex.Translation.Core.Business.Services.Project.Search
{
	[ServiceConfiguration(typeof(IProjectStatusFilterProvider))]
	public class ProjectStatusFilterProvider : IProjectStatusFilterProvider
	{
		public Func<EPiServer.DataAbstraction.Project, bool> Filter(ProjectStatus? status) {
			return project => {
				if (!status.HasValue)
					return true;

				return project.Status == status.Value;
			};
		}
	}
}

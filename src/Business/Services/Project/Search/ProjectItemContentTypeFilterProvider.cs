/*
 * Returns a predicate over built item models that keeps those whose content model type equals the
 * requested one. No value keeps all items; once a type is given, items with a null content model
 * are dropped.
 */
using EPiServer.ServiceLocation;
using Lanvodex.Translation.Core.Models;
using Lanvodex.Translation.Core.Models.Parameters;
using System;

namespace Lanvodex.Translation.Core.Business.Services.Project.Search
{
	[ServiceConfiguration(typeof(IProjectItemContentTypeFilterProvider))]
	public class ProjectItemContentTypeFilterProvider : IProjectItemContentTypeFilterProvider
	{
		public Func<ProjectItemModel, bool> Filter(ContentModelType? filterTerm) {
			return item => {
				if (!filterTerm.HasValue)
					return true;

				if (item.Item == null)
					return false;

				return item.Item.ContentModelType == filterTerm.Value;
			};
		}
	}
}

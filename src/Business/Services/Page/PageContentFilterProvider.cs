/*
 * Builds the page list predicate, where a page passes only if every criterion that is set matches.
 * Name is a case-insensitive substring test, and a ContentTypeId of 0 or a null Status means no
 * restriction. Example: Name "news" matches "Latest News".
 */
using System;
using EPiServer.ServiceLocation;
using Lanvodex.Translation.Core.Models;
using Lanvodex.Translation.Core.Models.Parameters;

namespace Lanvodex.Translation.Core.Business.Services.Page
{
	[ServiceConfiguration(typeof(IPageContentFilterProvider), Lifecycle = ServiceInstanceScope.Transient)]
	public class PageContentFilterProvider : EntityContentFilterProvider<PageModel>, IPageContentFilterProvider
	{
		protected override Func<PageModel, bool> GetFilterPredicate(Filter filterBy)
		{
			return content =>
					(string.IsNullOrWhiteSpace(filterBy.Name) ||
					 content.Name.IndexOf(filterBy.Name, StringComparison.InvariantCultureIgnoreCase) >= 0) &&
					(filterBy.ContentTypeId == 0 || content.ContentTypeId == filterBy.ContentTypeId) &&
					(!filterBy.Status.HasValue || content.Status == filterBy.Status.Value);
		}
	}
}

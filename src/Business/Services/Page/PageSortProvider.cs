/*
 * Supplies page sort keys to the generic sort provider from a shared static table. Only
 * PageSortBy.Name has a selector, so name is the one sortable page field.
 */
using System;
using System.Collections.Generic;
using EPiServer.ServiceLocation;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Page
{
	[ServiceConfiguration(typeof(IPageSortProvider), Lifecycle = ServiceInstanceScope.Transient)]
	public class PageSortProvider : EntitySortProvider<PageModel, PageSortBy>, IPageSortProvider
	{
		private static readonly Dictionary<PageSortBy, Func<PageModel, object>> CompareSelectors = new Dictionary<PageSortBy, Func<PageModel, object>>
		{
			{ PageSortBy.Name, x => x.Name }
		};

		protected override Dictionary<PageSortBy, Func<PageModel, object>> GetCompareSelectors()
		{
			return CompareSelectors;
		}
	}
}

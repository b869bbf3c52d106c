/*
 * Defines the sort keys for catalog listings and hands them to the generic entity sort provider.
 */
using System;
using System.Collections.Generic;
using EPiServer.ServiceLocation;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Catalog
{
    [ServiceConfiguration(typeof(ICatalogSortProvider), Lifecycle = ServiceInstanceScope.Transient)]
    public class CatalogSortProvider : EntitySortProvider<CatalogModel, CatalogSortBy>, ICatalogSortProvider
    {
        /// <summary>
        /// Only Name is mapped; this static dictionary is created once and shared across every
        /// transient instance.
        /// </summary>
        private static readonly Dictionary<CatalogSortBy, Func<CatalogModel, object>> CompareSelectors = new Dictionary<CatalogSortBy, Func<CatalogModel, object>>
        {
            { CatalogSortBy.Name, x => x.Name }
        };

        protected override Dictionary<CatalogSortBy, Func<CatalogModel, object>> GetCompareSelectors()
        {
            return CompareSelectors;
        }
    }
}

/*
 * Defines how block listings can be sorted by supplying key selectors to the generic entity sort
 * provider.
 */
using System;
using System.Collections.Generic;
using EPiServer.ServiceLocation;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Block
{
    [ServiceConfiguration(typeof(IBlockSortProvider), Lifecycle = ServiceInstanceScope.Transient)]
    public class BlockSortProvider : EntitySortProvider<TreeContentModel, BlockSortBy>, IBlockSortProvider
    {
        /// <summary>
        /// Name is the only key mapped; the static dictionary is created once and shared by all
        /// transient instances.
        /// </summary>
        private static readonly Dictionary<BlockSortBy, Func<TreeContentModel, object>> CompareSelectors = new Dictionary<BlockSortBy, Func<TreeContentModel, object>>
        {
            { BlockSortBy.Name, x => x.Name }
        };

        protected override Dictionary<BlockSortBy, Func<TreeContentModel, object>> GetCompareSelectors()
        {
            return CompareSelectors;
        }
    }
}

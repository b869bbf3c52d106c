/*
 * Sorts media tree models for the base entity sort provider, which looks up a key selector for
 * each sort option.
 */
using EPiServer.ServiceLocation;
using Lanvodex.Translation.Core.Models;
using Lanvodex.Translation.Core.Models.Parameters;
using System;
using System.Collections.Generic;

namespace Lanvodex.Translation.Core.Business.Services.Media
{
    [ServiceConfiguration(typeof(IMediaSortProvider), Lifecycle = ServiceInstanceScope.Transient)]
    public class MediaSortProvider : EntitySortProvider<TreeContentModel, MediaSortBy>, IMediaSortProvider
    {
        /// <summary>
        /// Name is the only mapped sort option, and this static table is shared by every instance.
        /// </summary>
        private static readonly Dictionary<MediaSortBy, Func<TreeContentModel, object>> CompareSelectors
            = new()
            {
                { MediaSortBy.Name, x => x.Name }
            };

        protected override Dictionary<MediaSortBy, Func<TreeContentModel, object>> GetCompareSelectors()
        {
            return CompareSelectors;
        }
    }
}

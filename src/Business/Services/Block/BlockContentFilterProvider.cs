/*
 * Supplies the block listing filter as a predicate over tree content models, which the generic
 * entity filter provider applies.
 */
using System;
using EPiServer.ServiceLocation;
using Lanvodex.Translation.Core.Models;
using Lanvodex.Translation.Core.Models.Parameters;

namespace Lanvodex.Translation.Core.Business.Services.Block
{
    [ServiceConfiguration(typeof(IBlockContentFilterProvider), Lifecycle = ServiceInstanceScope.Transient)]
    public class BlockContentFilterProvider : EntityContentFilterProvider<TreeContentModel>, IBlockContentFilterProvider
    {
        protected override Func<TreeContentModel, bool> GetFilterPredicate(Filter filterBy)
        {
            // All three conditions must hold, and each passes when its filter is unset (blank
            // name, type id 0, no status); names match as case-insensitive substrings, so "hero"
            // matches "Hero Banner".
            return content =>
                   (string.IsNullOrWhiteSpace(filterBy.Name) || content.Name.IndexOf(filterBy.Name, StringComparison.InvariantCultureIgnoreCase) >= 0) &&
                   (filterBy.ContentTypeId == 0 || content.ContentTypeId == filterBy.ContentTypeId) &&
                    (!filterBy.Status.HasValue || content.Status == filterBy.Status.Value);
        }
    }
}

/*
 * Narrows a list of TreeContentModel items with a predicate built from a Filter. The predicate
 * joins a name check, a content type check and a status check, and all three must pass. Each check
 * passes when its filter field is unset, so an empty Filter keeps every item.
 */
using System;
using EPiServer.ServiceLocation;
using Lanvodex.Translation.Core.Models;
using Lanvodex.Translation.Core.Models.Parameters;

namespace Lanvodex.Translation.Core.Business.Services.Media
{
    [ServiceConfiguration(typeof(IMediaContentFilterProvider), Lifecycle = ServiceInstanceScope.Transient)]
    public class MediaContentFilterProvider : EntityContentFilterProvider<TreeContentModel>, IMediaContentFilterProvider
    {
        protected override Func<TreeContentModel, bool> GetFilterPredicate(Filter filterBy)
        {
            return content => filterByName(content, filterBy)
                              && filterByContentTypeId(content, filterBy)
                              && filterByStatus(content, filterBy);
        }

        private bool filterByName(TreeContentModel content, Filter filterBy)
        {
            // The name test is a case-insensitive substring match, so a filter name of "log"
            // matches "Logo.png". A null or whitespace filter name switches the test off.
            return string.IsNullOrWhiteSpace(filterBy.Name) || content.Name.IndexOf(filterBy.Name, StringComparison.InvariantCultureIgnoreCase) >= 0;
        }

        private bool filterByContentTypeId(TreeContentModel content, Filter filterBy)
        {
            // A ContentTypeId of 0 means there is no content type filter.
            return filterBy.ContentTypeId == 0 || content.ContentTypeId == filterBy.ContentTypeId;
        }

        private bool filterByStatus(TreeContentModel content, Filter filterBy)
        {
            // A null Status matches every status; otherwise the statuses must be equal.
            if (filterBy.Status != null)
            {
                return content.Status == filterBy.Status.Value;
            }

            return true;
        }
    }
}

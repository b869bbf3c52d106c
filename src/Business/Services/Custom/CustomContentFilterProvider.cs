/*
 * Decides whether a tree content model passes a filter by returning a predicate that the base
 * entity filter provider applies to each model. The three checks are combined with AND, and each
 * one passes when its filter field is unset, so an empty filter lets every model through.
 */
using EPiServer.ServiceLocation;
using Lanvodex.Translation.Core.Models;
using Lanvodex.Translation.Core.Models.Parameters;
using System;

namespace Lanvodex.Translation.Core.Business.Services.Custom
{
    /// <summary>
    /// Entity filter provider object.
    /// </summary>
    [ServiceConfiguration(typeof(ICustomContentFilterProvider), Lifecycle = ServiceInstanceScope.Transient)]
    public class CustomContentFilterProvider : EntityContentFilterProvider<TreeContentModel>, ICustomContentFilterProvider
    {
        protected override Func<TreeContentModel, bool> GetFilterPredicate(Filter filterBy)
        {
            // A model must pass all three checks; for example, a Name of "news" with Status set
            // keeps only models whose name contains "news", ignoring case, and whose status equals
            // that value.
            return (content) => FilterByName(content, filterBy)
                && FilterByContentTypeId(content, filterBy)
                && FilterByStatus(content, filterBy);
        }

        /// <summary>
        /// Filter models by name.
        /// </summary>
        private bool FilterByName(TreeContentModel content, Filter filterBy)
        {
            return string.IsNullOrWhiteSpace(filterBy.Name) ||
                   content.Name.IndexOf(filterBy.Name, StringComparison.InvariantCultureIgnoreCase) >= 0;
        }

        /// <summary>
        /// Filter models by content type id.
        /// </summary>
        private bool FilterByContentTypeId(TreeContentModel content, Filter filterBy)
        {
            // A content type id equal to its default value means no type filter, so every model
            // passes this check.
            return filterBy.ContentTypeId == default || content.ContentTypeId == filterBy.ContentTypeId;
        }

        /// <summary>
        /// Filter models by status.
        /// </summary>
        private bool FilterByStatus(TreeContentModel content, Filter filterBy)
        {
            if (filterBy.Status != null)
            {
                return content.Status == filterBy.Status.Value;
            }
            return true;
        }
    }
}

/*
 * Builds the predicate that narrows catalog models by a Filter. An item passes only if it meets
 * every criterion that is set. An unset criterion (a blank name, a zero content type id or a null
 * status) places no limit.
 */
using System;
using EPiServer.ServiceLocation;
using Lanvodex.Translation.Core.Models;
using Lanvodex.Translation.Core.Models.Parameters;

namespace Lanvodex.Translation.Core.Business.Services.Catalog;

[ServiceConfiguration(typeof(ICatalogContentFilterProvider))]
public class CatalogContentFilterProvider : EntityContentFilterProvider<CatalogModel>, ICatalogContentFilterProvider
{
    protected override Func<CatalogModel, bool> GetFilterPredicate(
        Filter filterBy)
    {
        return content =>
        {
            // Name matching is a case-insensitive substring test, so "shoe" matches "Running
            // Shoes".
            if (!string.IsNullOrWhiteSpace(filterBy.Name) &&
                content.Name.IndexOf(filterBy.Name, StringComparison.InvariantCultureIgnoreCase) < 0)
            {
                return false;
            }

            if (filterBy.ContentTypeId != 0 && content.ContentTypeId != filterBy.ContentTypeId)
            {
                return false;
            }

            if (filterBy.Status.HasValue && content.Status != filterBy.Status.Value)
            {
                return false;
            }

            return true;
        };
    }
}

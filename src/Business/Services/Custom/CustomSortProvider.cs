/*
 * Supplies the key selectors that the base sort provider uses for tree content. Name sorts by Name
 * and Changed sorts by LastModified, and both are boxed as object so they fit one dictionary.
 */
using System;
using System.Collections.Generic;
using EPiServer.ServiceLocation;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Custom;

[ServiceConfiguration(typeof(ICustomSortProvider))]
public class CustomSortProvider : EntitySortProvider<TreeContentModel, CustomSortBy>, ICustomSortProvider
{
    private static readonly Dictionary<CustomSortBy, Func<TreeContentModel, object>> CompareSelectors = new()
    {
        { CustomSortBy.Name, x => x.Name },
        { CustomSortBy.Changed, x => x.LastModified }
    };

    protected override Dictionary<CustomSortBy, Func<TreeContentModel, object>> GetCompareSelectors()
    {
        return CompareSelectors;
    }
}

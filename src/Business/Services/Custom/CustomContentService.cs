/*
 * Supplies the tree of root-level and asset content to the shared content-service base. It plugs
 * in its own merge model builder, filter provider and sort provider, and it reports that fast
 * pagination is not allowed. When a content link is given, GetChildren delegates to the base.
 * Without one, it lists the registered content roots itself, skips the waste basket and the
 * current site's content assets root, then filters, sorts and pages them like any other children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.ServiceLocation;
using EPiServer.Web;
using Lanvodex.Translation.Core.Business.Adapters;
using Lanvodex.Translation.Core.Business.Services.Model.PropertyCollection;
using Lanvodex.Translation.Core.Business.Services.Model;
using Lanvodex.Translation.Core.Business.Services.Model.Version;
using Lanvodex.Translation.Core.Models;
using Lanvodex.Translation.Core.Models.Parameters;

namespace Lanvodex.Translation.Core.Business.Services.Custom;

[ServiceConfiguration(typeof(ICustomContentService))]
public class CustomContentService : BaseContentService<IContent, TreeContentModel>, ICustomContentService
{
    private readonly ICustomContentMergeModelBuilder contentModelBuilder;
    private readonly ICustomContentFilterProvider customContentFilterProvider;
    private readonly ICustomSortProvider customSortProvider;
    private readonly ISiteDefinitionRepository siteDefinitionRepository;
    private readonly ContentRootService contentRootService;

    public CustomContentService(IContentLoader contentLoader,
        IContentVersionRepository contentVersionRepository,
        ProjectRepository projectRepository,
        IAdapterFactory adapterFactory,
        IVersionModelBuilder versionModelBuilder,
        IPropertyCollectionModelBuilderFactory propertyCollectionModelBuilderFactory,
        ICustomContentMergeModelBuilder contentModelBuilder,
        ICustomContentFilterProvider customContentFilterProvider,
        ICustomSortProvider customSortProvider,
        ISiteDefinitionRepository siteDefinitionRepository,
        ContentRootService contentRootService)
        : base(contentLoader,
            contentVersionRepository,
            projectRepository,
            adapterFactory,
            versionModelBuilder,
            propertyCollectionModelBuilderFactory)
    {
        this.contentModelBuilder = contentModelBuilder;
        this.customContentFilterProvider = customContentFilterProvider;
        this.customSortProvider = customSortProvider;
        this.siteDefinitionRepository = siteDefinitionRepository;
        this.contentRootService = contentRootService;
    }

    public override ContentReference GetRoot(Guid? siteDefinitionId)
    {
        // Without a site id no root is returned. With one, the root is that site's SiteAssetsRoot.
        if (!siteDefinitionId.HasValue)
        {
            return null;
        }

        return siteDefinitionRepository.Get(siteDefinitionId.Value).SiteAssetsRoot;
    }

    public override IContentFilterProvider<TreeContentModel> GetFilterProvider()
    {
        return customContentFilterProvider;
    }

    public override IContentServiceModelBuilder<IContent, TreeContentModel> GetModelBuilder()
    {
        return contentModelBuilder;
    }

    public override ISortProvider<TreeContentModel> GetSortProvider()
    {
        return customSortProvider;
    }

    public override bool IsFastPaginationAllowed()
    {
        return false;
    }

    /// <summary>
    /// Declared with new, so it hides the base GetChildren. A call made through a
    /// BaseContentService-typed reference reaches the base method instead of this one.
    /// </summary>
    public new IEnumerable<TreeContentModel> GetChildren(
        string contentLink,
        string locale,
        Pagination pagination,
        Filter filterBy,
        Sort sortBy,
        Guid? siteId)
    {
        if (!string.IsNullOrWhiteSpace(contentLink))
        {
            return base.GetChildren(contentLink,
                locale,
                pagination,
                filterBy,
                sortBy,
                siteId);
        }

        // Roots that Get cannot load for the locale are dropped. The sequence stays lazy until
        // paging enumerates it. SiteDefinition.Current ties the assets-root exclusion to the site
        // of the current request.
        var roots = contentRootService.List()
            .Where(contentReference => contentReference != ContentReference.WasteBasket &&
                                       contentReference != SiteDefinition.Current.ContentAssetsRoot)
            .Select(contentReference => Get(contentReference, locale))
            .Where(content => content != null);

        var filtered = GetFilterProvider().Filter(roots, filterBy);

        return GetSortProvider()
            .SortBy(filtered, sortBy)
            .GetPaged(pagination);
    }
}

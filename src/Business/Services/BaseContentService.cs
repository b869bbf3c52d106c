using EPiServer;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.Logging;
using Lanvodex.Translation.Core.Business.Adapters;
using Lanvodex.Translation.Core.Business.Exceptions;
using Lanvodex.Translation.Core.Business.Services.Model;
using Lanvodex.Translation.Core.Business.Services.Model.PropertyCollection;
using Lanvodex.Translation.Core.Business.Services.Model.Version;
using Lanvodex.Translation.Core.Extensions;
using Lanvodex.Translation.Core.Models;
using Lanvodex.Translation.Core.Models.Parameters;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Lanvodex.Translation.Core.Business.Services;

/// <summary>
/// The base class for all content services.
/// </summary>
/// <typeparam name="T">The type of the content.</typeparam>
/// <typeparam name="TModel">The type of the model generated from the content.</typeparam>
public abstract class BaseContentService<T, TModel> : IContentService<TModel>
    where T : IContent
    where TModel : ContentModel
{
    private static readonly ILogger logger = LogManager.GetLogger();

    private readonly IContentLoader contentLoader;
    private readonly IContentVersionRepository contentVersionRepository;
    private readonly ProjectRepository projectRepository;
    private readonly IAdapterFactory adapterFactory;
    private readonly IVersionModelBuilder versionSerializer;
    private readonly IPropertyCollectionModelBuilderFactory propertyCollectionModelBuilderFactory;

    /// <summary>
    /// The default constructor of the base content service.
    /// </summary>
    /// <param name="contentLoader">Content loader.</param>
    /// <param name="contentVersionRepository">Content version repository.</param>
    /// <param name="projectRepository">Project repository.</param>
    /// <param name="adapterFactory">Adapter factory.</param>
    /// <param name="versionModelBuilder">Version model builder.</param>
    /// <param name="propertyCollectionModelBuilderFactory">Property collection model builder.</param>
    public BaseContentService(
        IContentLoader contentLoader,
        IContentVersionRepository contentVersionRepository,
        ProjectRepository projectRepository,
        IAdapterFactory adapterFactory,
        IVersionModelBuilder versionModelBuilder,
        IPropertyCollectionModelBuilderFactory propertyCollectionModelBuilderFactory)
    {
        this.contentLoader = contentLoader;
        this.contentVersionRepository = contentVersionRepository;
        this.projectRepository = projectRepository;
        this.adapterFactory = adapterFactory;
        this.versionSerializer = versionModelBuilder;
        this.propertyCollectionModelBuilderFactory = propertyCollectionModelBuilderFactory;
    }

    /// <summary>
    /// Gets the content root reference.
    /// </summary>
    /// <param name="siteDefinitionId">Optional site definition ID. If not passed then method returns root content reference of default site.</param>
    /// <returns>The content references of root.</returns>
    public abstract ContentReference GetRoot(Guid? siteDefinitionId);

    /// <summary>
    /// Gets the model builder that will be used to generate the return type.
    /// </summary>
    /// <returns>The model builder.</returns>
    public abstract IContentServiceModelBuilder<T, TModel> GetModelBuilder();

    /// <summary>
    /// Gets the filter provider that will be used for filtering the results.
    /// </summary>
    /// <returns>The filter provider.</returns>
    public abstract IContentFilterProvider<TModel> GetFilterProvider();

    /// <summary>
    /// Gets the sort provider that will be used for sorting the results.
    /// </summary>
    /// <returns>The sort provider.</returns>
    public abstract ISortProvider<TModel> GetSortProvider();

    /// <summary>
    /// Returns whether fast pagination is allowed or not.
    /// Should be true for content type that is page.
    /// </summary>
    /// <returns>True if allowed otherwise false.</returns>
    public abstract bool IsFastPaginationAllowed();

    /// <summary>
    /// Gets the children of the given content.
    /// </summary>
    /// <param name="contentLink">The ContentReference pointing to the desired content.</param>
    /// <param name="locale">The requested locale. If passed property localization will be chosen based on this locale otherwise locale will be taken from logged in user facility.</param>
    /// <param name="pagination">Optional paging of the result set.</param>
    /// <param name="filterBy">Filter applied to the results.</param>
    /// <param name="sortBy">Sort applied to the results.</param>
    /// <param name="siteId">Optional site definition ID used when no content link is passed.</param>
    /// <returns>An enumeration of <see cref="ContentModel"/> matching the provided parameters.</returns>
    public virtual IEnumerable<TModel> GetChildren(string contentLink, string locale, Models.Parameters.Pagination pagination, Models.Parameters.Filter filterBy, Models.Parameters.Sort sortBy, Guid? siteId)
    {
        // Shared pipeline for reading content of type T and projecting it to TModel; subclasses
        // supply the root, model builder, filter, sort and paging policy.
        logger.Information($"Requesting children for id=\"{contentLink}\" and siteId=\"{siteId}\"");

        // An empty or whitespace link means browsing starts at the site root; otherwise a
        // malformed link makes Parse throw.
        var contentReference = string.IsNullOrWhiteSpace(contentLink) ? this.GetRoot(siteId) : ContentReference.Parse(contentLink);

        // Fast pagination pushes offset and limit down to the loader, which is only correct when
        // nothing is filtered or sorted afterwards.
        var fastPagination = this.IsFastPaginationCall(pagination, filterBy, sortBy);
        if (fastPagination)
        {
            logger.Information($"Performing fast pagination call for id=\"{contentLink}\" locale=\"{locale}\"");
        }

        // In the non-fast path every child is loaded, because filtering and sorting must see the
        // full set before a page is taken.
        var childrenContent = fastPagination
            ? this.contentLoader.GetChildren<T>(contentReference, ModelBuilderHelper.ResolveLoaderOptions(locale), pagination.Offset, pagination.Limit)
            : this.contentLoader.GetChildren<T>(contentReference, ModelBuilderHelper.ResolveLoaderOptions(locale));

        // Listings carry no property values, only the fields the model builder sets itself.
        var propertyCollectionSerializer = this.propertyCollectionModelBuilderFactory.NoProperties();

        // The builder may return null for content it cannot represent; those children are dropped,
        // so a fast page can hold fewer items than the limit.
        var childrenModels = childrenContent
            .Select(content => this.GetModelBuilder().Build(content, propertyCollectionSerializer, locale))
            .Where(content => content != null);

        // Filter and sort child pages
        childrenModels = this.GetFilterProvider().Filter(childrenModels, filterBy);

        // Filter runs on both paths but is a no-op input in fast mode since filterBy is null
        // there; sort and paging apply only to the full-load path.
        return fastPagination ? childrenModels : this.GetSortProvider().SortBy(childrenModels, sortBy).GetPaged(pagination);
    }

    private bool IsFastPaginationCall(Models.Parameters.Pagination pagination, Models.Parameters.Filter filterBy, Models.Parameters.Sort sortBy)
    {
        // All three conditions are needed: any filter or sort would otherwise apply to a single
        // page instead of the whole child list.
        return this.IsFastPaginationAllowed() && pagination != null && filterBy == null && sortBy == null;
    }

    /// <summary>
    /// The default implementation of <see cref="IContentService.GetDetails(string, string, bool, bool)"/>.
    /// </summary>
    /// <param name="contentLink">The ContentReference pointing to the desired content.</param>
    /// <param name="showAll">If true, all properties of the content will be returned. Otherwise only localizable properties.</param>
    /// <param name="locale">The requested locale. If passed property localization will be chosen based on this locale otherwise locale will be taken from logged in user facility.</param>
    /// <param name="xhtmlEditorRender">Set to true if url needs to be re-mapped.</param>
    /// <returns>A <see cref="ContentModel"/> object describing the content.</returns>
    public TModel GetDetails(string contentLink, string locale, bool showAll, bool xhtmlEditorRender = false)
    {
        logger.Information($"Requesting details for id=\"{contentLink}\"  showAll=\"{showAll}\"");
        // An empty string uses the default site's root, which the overload below then answers with
        // default instead of details.
        var contentReference = string.IsNullOrEmpty(contentLink) ? this.GetRoot() : ContentReference.Parse(contentLink);

        return this.GetDetails(contentReference, locale, showAll, xhtmlEditorRender);
    }

    /// <summary>
    /// Returns content by ref and locale.
    /// </summary>
    /// <param name="contentLink">Content reference.</param>
    /// <param name="locale">Locale.</param>
    /// <returns>Typed view model.</returns>
    public TModel Get(string contentLink, string locale)
    {
        var contentReference = string.IsNullOrEmpty(contentLink) ? this.GetRoot() : ContentReference.Parse(contentLink);

        return this.Get(contentReference, locale);
    }

    /// <summary>
    /// See <see cref="Get(string, string)"/>.
    /// </summary>
    /// <param name="contentReference">Content reference.</param>
    /// <param name="locale">Locale.</param>
    /// <returns>Typed view model.</returns>
    public TModel Get(ContentReference contentReference, string locale)
    {
        // A null reference yields default rather than throwing.
        if (contentReference == null)
        {
            return default;
        }

        try
        {
            var propertyCollectionSerializer = this.propertyCollectionModelBuilderFactory.NoProperties();
            // Without a locale the loader picks the language itself; an unknown culture name makes
            // the CultureInfo constructor throw.
            var content = string.IsNullOrWhiteSpace(locale) ? this.contentLoader.Get<T>(contentReference) : this.contentLoader.Get<T>(contentReference, new CultureInfo(locale));

            return this.GetModelBuilder().Build(content, propertyCollectionSerializer);
        }
        catch (EPiServer.Core.ContentNotFoundException ex)
        {
            // Framework not-found and type-mismatch errors are both turned into the service's own
            // not-found exception, so callers handle a single type.
            throw new Exceptions.ContentNotFoundException($"Couldn't find content id=\"{contentReference}\" locale=\"{locale}\"", ex);
        }
        catch (TypeMismatchException ex)
        {
            throw new Exceptions.ContentNotFoundException($"Content id=\"{contentReference}\" locale=\"{locale}\" is not type of\"{typeof(T)}\"", ex);
        }
    }

    /// <summary>
    /// See <see cref="IContentService.GetDetails(ContentReference, string, bool, bool)"/>.
    /// </summary>
    /// <param name="contentReference">The ContentReference pointing to the desired content.</param>
    /// <param name="showAll">If true, all properties of the content will be returned. Otherwise only localizable properties.</param>
    /// <param name="locale">The requested locale. If passed property localization will be chosen based on this locale otherwise locale will be taken from logged in user facility.</param>
    /// <param name="xhtmlEditorRender">Set to true if url needs to be re-mapped.</param>
    /// <returns>A <see cref="ContentModel"/> type <see cref="TModel"/> object describing the content.</returns>
    public TModel GetDetails(ContentReference contentReference, string locale = null, bool showAll = false, bool xhtmlEditorRender = false)
    {
        logger.Information($"Requesting details for link=\"{contentReference}\" showAll=\"{showAll}\"");

        try
        {
            // Null falls back to the root, and the root itself is never described: both cases
            // return default.
            var contentLink = contentReference ?? this.GetRoot();

            if (contentLink == null || contentLink == this.GetRoot())
            {
                return default;
            }

            var content = string.IsNullOrWhiteSpace(locale) ? this.contentLoader.Get<T>(contentLink) : this.contentLoader.Get<T>(contentLink, new CultureInfo(locale));
            if (content == null)
            {
                // Guards loaders that return null instead of throwing.
                throw new Exceptions.ContentNotFoundException($"Couldn't get details for content id=\"{contentReference}\" locale=\"{locale}\"");
            }

            // showAll returns every property; otherwise only localizable ones for this content.
            var propertyCollectionSerializer = showAll ? this.propertyCollectionModelBuilderFactory.GetAllProperties(xhtmlEditorRender) : this.propertyCollectionModelBuilderFactory.LocalizablePropertiesModelBuilder(contentLink, xhtmlEditorRender);

            return this.GetModelBuilder().Build(content, propertyCollectionSerializer, locale);
        }
        catch (EPiServer.Core.ContentNotFoundException ex)
        {
            throw new Exceptions.ContentNotFoundException($"Couldn't find content id=\"{contentReference}\" showAll=\"{showAll}\"", ex);
        }
        catch (TypeMismatchException ex)
        {
            throw new Exceptions.ContentNotFoundException($"Content id=\"{contentReference}\" showAll=\"{showAll}\" is not type of\"{typeof(T)}\"", ex);
        }
    }

    /// <summary>
    /// Gets content references for given content link.
    /// </summary>
    /// <param name="contentLink">Content link.</param>
    /// <param name="locale">Locale.</param>
    /// <param name="xhtmlEditorRender">Is XHtml editor render.</param>
    /// <returns>Content references.</returns>
    /// <exception cref="Exceptions.ContentNotFoundException">Thrown when content not found.</exception>
    public TModel GetReferences(string contentLink, string locale, bool xhtmlEditorRender = false)
    {
        logger.Information($"Requesting references for id=\"{contentLink}\"");

        try
        {
            // The root is never analysed for references; empty links and the root both return
            // default.
            var contentReference = string.IsNullOrEmpty(contentLink) ? this.GetRoot() : ContentReference.Parse(contentLink);

            if (contentReference == null || contentReference == this.GetRoot())
            {
                return default;
            }

            var content = string.IsNullOrWhiteSpace(locale) ? this.contentLoader.Get<T>(contentReference) : this.contentLoader.Get<T>(contentReference, new CultureInfo(locale));
            if (content == null)
            {
                throw new Exceptions.ContentNotFoundException($"Couldn't get references for content id=\"{contentReference}\" locale=\"{locale}\"");
            }

            var propertyCollectionSerializer = this.propertyCollectionModelBuilderFactory.GetReferences(contentReference, xhtmlEditorRender);

            return this.GetModelBuilder().Build(content, propertyCollectionSerializer);
        }
        catch (EPiServer.Core.ContentNotFoundException cnfe)
        {
            throw new Exceptions.ContentNotFoundException($"Couldn't find content id=\"{contentLink}\"", cnfe);
        }
        catch (TypeMismatchException ex)
        {
            throw new Exceptions.ContentNotFoundException($"Content id=\"{contentLink}\" is not type of\"{typeof(T)}\"", ex);
        }
    }

    /// <summary>
    /// The default implementation of <see cref="IContentService.GetVersions(string, string, bool)"/>.
    /// </summary>
    /// <param name="contentLink">The ContentReference pointing to the desired content.</param>
    /// <param name="locale">The locale to apply to this version. Should be provided by the calling client.</param>
    /// <param name="showAll">If true, all versions are returned. Otherwise only common draft and published versions are returned.</param>
    /// <returns>An enumeration of <see cref="VersionModel"/> describing the versions of the content.</returns>
    public IEnumerable<VersionModel> GetVersions(string contentLink, string locale, bool showAll)
    {
        logger.Information($"Requesting versions for id=\"{contentLink}\" locale=\"{locale}\" showAll=\"{showAll}\"");

        // Without showAll only the common draft and published versions remain. Materialised once
        // because it is enumerated several times below.
        var contentVersions = this.GetAllVersions(contentLink, locale).Where(version => showAll || version.IsCommonDraft || version.Status == VersionStatus.Published).ToList();

        // Skips the project lookup when no version passed the filter.
        if (!contentVersions.Any())
        {
            return Enumerable.Empty<VersionModel>();
        }

        // Project items are fetched in one batch for all versions rather than one call per
        // version.
        var versionProjectItems = this.projectRepository.GetItems(contentVersions.Select(version => version.ContentLink));

        // Each version gets the project of its first matching project item, or null when it
        // belongs to none.
        return contentVersions.Select(version => this.versionSerializer.Build(
                version,
                versionProjectItems
                .Where(projectItem => projectItem.ContentLink == version.ContentLink)
                .Select(projectItem => this.projectRepository.Get(projectItem.ProjectID))
                .FirstOrDefault()));
    }

    /// <summary>
    /// See <see cref="IContentService.GetLastVersion(string, string, bool, bool)"/>.
    /// </summary>
    /// <param name="contentLink">The ContentReference pointing to the desired content.</param>
    /// <param name="showAll">If true, all properties of the content will be returned. Otherwise only localizable properties.</param>
    /// <param name="locale">The locale to apply to this version. Should be provided by the calling client.</param>
    /// <param name="xhtmlEditorRender">Set to true if url needs to be re-mapped.</param>
    /// <returns>A <see cref="ContentModel"/> type <see cref="TModel"/> object describing the content.</returns>
    public TModel GetLastVersion(string contentLink, string locale, bool showAll, bool xhtmlEditorRender = false)
    {
        logger.Information($"Requesting last version for id=\"{contentLink}\" locale=\"{locale}\" showAll=\"{showAll}\"");

        // Newest by save time; the resulting reference is version-specific, so its details reflect
        // that version, not the published one.
        var lastVersion = this.GetAllVersions(contentLink, locale).OrderByDescending(x => x.Saved).FirstOrDefault();
        if (lastVersion == null)
        {
            throw new Exceptions.ContentNotFoundException($"Couldn't find content version for id=\"{contentLink}\" and locale=\"{locale}\"");
        }

        return this.GetDetails(lastVersion.ContentLink, locale, showAll, xhtmlEditorRender);
    }

    private IEnumerable<IContentVersion> GetAllVersions(string contentLink, string locale)
    {
        // Empty links list the default root's versions. Versions are then narrowed to the locale,
        // compared without case, e.g. "EN" matches "en".
        var contentReference = string.IsNullOrWhiteSpace(contentLink) ? this.GetRoot() : ContentReference.Parse(contentLink);
        if (contentReference == null)
        {
            return Enumerable.Empty<IContentVersion>();
        }

        return this.adapterFactory.ContentVersionRepository(this.contentVersionRepository)
            .List(contentReference)
            .Where(version => string.IsNullOrWhiteSpace(locale) || string.Equals(version.LanguageBranch, locale, StringComparison.InvariantCultureIgnoreCase));
    }

    /// <summary>
    /// Gets the content root reference of the default site.
    /// </summary>
    /// <returns>The content reference of root.</returns>
    private ContentReference GetRoot()
    {
        return this.GetRoot(null);
    }
}

using EPiServer.ServiceLocation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanvodex.Translation.Core.ApiConventions.Internal;
using Lanvodex.Translation.Core.Business.Services.Search.Content;
using Lanvodex.Translation.Core.Controllers.Result;
using Lanvodex.Translation.Core.Models;
using Lanvodex.Translation.Core.Models.Parameters.Binders;

namespace Lanvodex.Translation.Core.Controllers;

/// <summary>
/// Each route pair maps to one search service: the plain route returns results, the "/detail" route
/// returns detailed results. A null siteId means the highest weight site, per the parameter docs.
/// </summary>
[Authorize(Policy = "LanvodexAuthorizationPolicy")]
[ApiController]
[Route("search")]
[PridavanApiController]
public class SmtSearchController : SmtBaseController
{
    private readonly IPageContentSearchService pageContentSearchService;
    private readonly IBlockContentSearchService blockContentSearchService;
    private readonly IMediaContentSearchService mediaContentSearchService;
    private readonly ICatalogContentSearchService catalogContentSearchService;
    private readonly ICustomContentSearchService customContentSearchService;

    public SmtSearchController(
        IPageContentSearchService pageContentSearchService,
        IBlockContentSearchService blockContentSearchService,
        IMediaContentSearchService mediaContentSearchService,
        ICatalogContentSearchService catalogContentSearchService,
        ICustomContentSearchService customContentSearchService)
    {
        this.pageContentSearchService = pageContentSearchService;
        this.blockContentSearchService = blockContentSearchService;
        this.mediaContentSearchService = mediaContentSearchService;
        this.catalogContentSearchService = catalogContentSearchService;
        this.customContentSearchService = customContentSearchService;
    }

    /// <summary>
    /// Returns the detail search result by <paramref name="term"/><br />
    /// in page type
    /// </summary>
    /// <param name="term">Search term</param>
    /// <param name="locale"></param>
    /// <param name="siteId">site Id to run search on, if it is is null then request is executed against highest weight site.</param>
    /// <returns>Response&lt;IEnumerable&lt;SearchResultModel&gt;&gt;</returns>
    [HttpGet]
    [Route("pages/detail")]
    public ActionResult DetailSearchPages(string term, string locale, Guid? siteId)
    {
        // Only pagination is bound from the request; search takes no filter or sort.
        return InvokeSafely(() =>
        {
            Models.Parameters.Pagination pagination = PaginationDataBinder.GetPagination(Request);
            return JsonResult(pageContentSearchService.SearchDetails(term, locale, siteId, pagination));
        });
    }


    /// <summary>
    /// Returns the search result by <paramref name="term"/>
    /// in page type
    /// </summary>
    /// <param name="term">Search term</param>
    /// <param name="locale"></param>
    /// <param name="siteId">site Id to run search on, if it is is null then request is executed against highest weight site.</param>
    [HttpGet]
    [Route("pages")]
    public ActionResult SearchPages(string term, string locale, Guid? siteId)
    {
        return InvokeSafely(() =>
        {
            Models.Parameters.Pagination pagination = PaginationDataBinder.GetPagination(Request);
            return JsonResult(pageContentSearchService.Search(term, locale, siteId, pagination));
        });
    }

    /// <summary>
    /// Returns the detail search result by <paramref name="term"/><br />
    /// in block type
    /// </summary>
    /// <param name="term">Search term</param>
    /// <param name="locale"></param>
    /// <param name="siteId">site Id to run search on, if it is is null then request is executed against highest weight site.</param>
    /// <returns>Response&lt;IEnumerable&lt;SearchResultModel&gt;&gt;</returns>
    [HttpGet]
    [Route("blocks/detail")]
    public ActionResult DetailSearchBlocks(string term, string locale, Guid? siteId)
    {
        return InvokeSafely(() =>
        {
            Models.Parameters.Pagination pagination = PaginationDataBinder.GetPagination(Request);
            return JsonResult(blockContentSearchService.SearchDetails(term, locale, siteId, pagination));
        });
    }

    /// <summary>
    /// Returns the search result by <paramref name="term"/>
    /// in block type
    /// </summary>
    /// <param name="term">Search term</param>
    /// <param name="locale"></param>
    /// <param name="siteId">site Id to run search on, if it is is null then request is executed against highest weight site.</param>
    [HttpGet]
    [Route("blocks")]
    public ActionResult SearchBlocks(string term, string locale, Guid? siteId)
    {
        return InvokeSafely(() =>
        {
            Models.Parameters.Pagination pagination = PaginationDataBinder.GetPagination(Request);
            return JsonResult(blockContentSearchService.Search(term, locale, siteId, pagination));
        });
    }

    /// <summary>
    /// Returns the detail search result by <paramref name="term"/><br />
    /// in media type
    /// </summary>
    /// <param name="term">Search term</param>
    /// <param name="locale"></param>
    /// <param name="siteId">site Id to run search on, if it is is null then request is executed against highest weight site.</param>
    /// <returns>Response&lt;IEnumerable&lt;SearchResultModel&gt;&gt;</returns>
    [HttpGet]
    [Route("media/detail")]
    public ActionResult DetailSearchMedia(string term, string locale, Guid? siteId)
    {
        return InvokeSafely(() =>
        {
            Models.Parameters.Pagination pagination = PaginationDataBinder.GetPagination(Request);
            return JsonResult(mediaContentSearchService.SearchDetails(term, locale, siteId, pagination));
        });
    }

    /// <summary>
    /// Returns the search result by <paramref name="term"/>
    /// in media type
    /// </summary>
    /// <param name="term">Search term</param>
    /// <param name="locale"></param>
    /// <param name="siteId">site Id to run search on, if it is is null then request is executed against highest weight site.</param>
    [HttpGet]
    [Route("media")]
    public ActionResult SearchMedia(string term, string locale, Guid? siteId)
    {
        return InvokeSafely(() =>
        {
            Models.Parameters.Pagination pagination = PaginationDataBinder.GetPagination(Request);
            return JsonResult(mediaContentSearchService.Search(term, locale, siteId, pagination));
        });
    }

    /// <summary>
    /// Returns the detail search result by <paramref name="term"/><br />
    /// in catalogs
    /// </summary>
    /// <param name="term">Search term</param>
    /// <param name="locale"></param>
    /// <param name="siteId">site Id to run search on, if it is is null then request is executed against highest weight site.</param>
    /// <returns>Response&lt;IEnumerable&lt;SearchResultModel&gt;&gt;</returns>
    [HttpGet]
    [Route("catalogs/detail")]
    public ActionResult DetailSearchCatalogs(string term, string locale, Guid? siteId)
    {
        return InvokeSafely(() =>
        {
            Models.Parameters.Pagination pagination = PaginationDataBinder.GetPagination(Request);
            return JsonResult(catalogContentSearchService.SearchDetails(term, locale, siteId, pagination));
        });
    }

    /// <summary>
    /// Returns the search result by <paramref name="term"/>
    /// in catalogs
    /// </summary>
    /// <param name="term">Search term</param>
    /// <param name="locale"></param>
    /// <param name="siteId">site Id to run search on, if it is is null then request is executed against highest weight site.</param>
    [HttpGet]
    [Route("catalogs")]
    public ActionResult SearchCatalogs(string term, string locale, Guid? siteId)
    {
        return InvokeSafely(() =>
        {
            Models.Parameters.Pagination pagination = PaginationDataBinder.GetPagination(Request);
            return JsonResult(catalogContentSearchService.Search(term, locale, siteId, pagination));
        });
    }

    /// <summary>
    /// Returns the detail search result by <paramref name="term"/><br />
    /// in custom type
    /// </summary>
    /// <param name="term">Search term</param>
    /// <param name="locale"></param>
    /// <param name="siteId">site Id to run search on, if it is is null then request is executed against highest weight site.</param>
    /// <returns>Response&lt;IEnumerable&lt;SearchResultModel&gt;&gt;</returns>
    [HttpGet]
    [Route("custom/detail")]
    public ActionResult DetailSearchCustom(string term, string locale, Guid? siteId)
    {
        return InvokeSafely(() =>
        {
            Models.Parameters.Pagination pagination = PaginationDataBinder.GetPagination(Request);
            return JsonResult(customContentSearchService.SearchDetails(term, locale, siteId, pagination));
        });
    }

    /// <summary>
    /// Returns the search result by <paramref name="term"/>
    /// in custom type
    /// </summary>
    /// <param name="term">Search term</param>
    /// <param name="locale"></param>
    /// <param name="siteId">site Id to run search on, if it is is null then request is executed against highest weight site.</param>
    [HttpGet]
    [Route("custom")]
    public ActionResult SearchCustom(string term, string locale, Guid? siteId)
    {
        return InvokeSafely(() =>
        {
            Models.Parameters.Pagination pagination = PaginationDataBinder.GetPagination(Request);
            return JsonResult(customContentSearchService.Search(term, locale, siteId, pagination));
        });
    }

}

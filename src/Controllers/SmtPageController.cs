using System;
using EPiServer.Core;
using EPiServer.DataAccess;
using EPiServer.ServiceLocation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanvodex.Translation.Core.ApiConventions.Internal;
using Lanvodex.Translation.Core.Business.Services;
using Lanvodex.Translation.Core.Business.Services.Page;
using Lanvodex.Translation.Core.Business.Services.Preview;
using Lanvodex.Translation.Core.Controllers.Result;
using Lanvodex.Translation.Core.Models;
using Lanvodex.Translation.Core.Models.Parameters.Binders;

namespace Lanvodex.Translation.Core.Controllers;

/// <summary>
/// Every action here runs inside InvokeSafely, so a service exception becomes a wrapped JSON error
/// instead of escaping the action; access also needs the named authorization policy.
/// </summary>
[Authorize(Policy = "LanvodexAuthorizationPolicy")]
[ApiController]
[Route("pages")]
[PridavanApiController]
public class SmtPageController : SmtBaseController
{
    private readonly IPageContentService pageContentService;
    private readonly IContentUpdateService contentUpdateService;
    private readonly IPagePreviewService previewService;

    public SmtPageController(IPageContentService pageContentService,
        IContentUpdateService contentUpdateService,
        IPagePreviewService previewService)
    {
        this.pageContentService = pageContentService;
        this.contentUpdateService = contentUpdateService;
        this.previewService = previewService;
    }

    /// <summary>
    /// Returns child pages to <paramref name="parentId"/>. If <paramref name="parentId"/> is empty (null or empty string) then root pages will be returned.
    /// </summary>
    /// <param name="parentId">According page has to exist</param>
    /// <param name="locale"></param>
    /// <param name="siteId"></param>
    [HttpGet]
    public ActionResult GetChildren(string parentId, string locale, Guid? siteId)
    {
        // Pagination, filter and sort are read from the raw request by the binders rather than by
        // model binding, so they do not show up as action parameters.
        return InvokeSafely(() =>
        {
            Models.Parameters.Pagination pagination = PaginationDataBinder.GetPagination(Request);
            Models.Parameters.Filter filter = FilterDataBinder.GetFilter(Request);
            Models.Parameters.Sort sort = SortDataBinder.GetSort(Request);
            // An empty or null parentId is passed through unchanged; per the summary the service
            // then returns root pages.
            return JsonResult(pageContentService.GetChildren(parentId, locale, pagination, filter, sort, siteId));
        });
    }

    /// <summary>
    /// Returns page with others version details. <br />
    /// Available targetLocales are specified in <br />
    /// <c>languageBranches</c> parameter. <br />
    /// In case of the page wasn't created then its id will be "New"
    /// </summary>
    /// <param name="id">String id to ContentReferece GUID/id_provider or "New" if page doesn't exists</param>
    /// <param name="locale">Source locale</param>
    /// <param name="xhtmlEditorRender">If <c>true</c> then rich text data will be rendered via XHtmlEditorRenderingTool.</param>
    [HttpGet]
    [Route("{id}")]
    public ActionResult Details(string id, string locale, bool? showAll, bool? xhtmlEditorRender)
    {
        return InvokeSafely(() =>
        {
            // Missing flags default to false, so omitting showAll or xhtmlEditorRender gives the
            // plain, single-locale result.
            return JsonResult(pageContentService.GetDetails(id, locale, showAll ?? false, xhtmlEditorRender ?? false));
        });
    }

    /// <summary>
    /// Returns page's version info (Status and source locale).<br />
    /// In case of the page wasn't created then its id will be "New"
    /// </summary>
    /// <param name="id">String id to ContentReferece GUID/id_provider or "New" if page doesn't exists</param>
    /// <param name="locale">Source locale</param>
    /// <param name="showAll">Ignores <paramref name="locale"/>, <c>localizations</c> returns each available locale in the system</param>
    [HttpGet]
    [Route("{id}/versions")]
    public ActionResult GetVersions(string id, string locale, bool? showAll)
    {
        // A missing showAll means false, so only the requested locale is described.
        return InvokeSafely(() => JsonResult(pageContentService.GetVersions(id, locale, showAll ?? false)));
    }

    /// <summary>
    /// Returns last version info (Status and source locale)
    /// </summary>
    /// <param name="id">String id to ContentReferece GUID/id_provider or "New" if page doesn't exists></param>
    /// <param name="locale">Source locale</param>
    [HttpGet]
    [Route("{id}/versions/last")]
    public ActionResult GetLastVersion(string id, string locale, bool? showAll, bool? xhtmlEditorRender)
    {
        return InvokeSafely(() =>
        {
            // Both flags are optional and default to false, matching Details.
            return JsonResult(pageContentService.GetLastVersion(id, locale, showAll ?? false, xhtmlEditorRender ?? false));
        });
    }


    /// <summary>
    /// Returns page references of <paramref name="id"/> translatable page
    /// </summary>
    /// <param name="id">String id to ContentReferece GUID/id_provider or "New" if page doesn't exists</param>
    /// <param name="locale">Specified target locale, references of content are translated to that locale</param>
    /// <param name="xhtmlEditorRender">If <c>true</c> then rich text data will be rendered via XHtmlEditorRenderingTool</param>
    [HttpGet]
    [Route("{id}/refs")]
    public ActionResult References(string id, string locale, bool? xhtmlEditorRender)
    {
        // Here locale is the target locale, not the source one as in the other reads.
        return InvokeSafely(() => JsonResult(pageContentService.GetReferences(id, locale, xhtmlEditorRender ?? false)));
    }

    /// <summary>
    /// Creates the new locale<br />
    /// in page. <br />
    /// <paramref name="targetLocale"/> must exist in <c>languageBranches</c> parameter of <c>/custom/settings</c> request
    /// </summary>
    /// <param name="id">String id to ContentReferece GUID/id_provider or "New" if page doesn't exists</param>
    /// <param name="targetLocale">See description</param>
    /// <param name="xhtmlEditorRender">If <c>true</c> then rich text data will be rendered via XHtmlEditorRenderingTool.</param>
    [HttpPost]
    [Route("{id}/versions/new")]
    public ActionResult CreateLocale(string id, string targetLocale, bool? xhtmlEditorRender)
    {
        return InvokeSafely(() =>
        {
            // The source locale comes from the posted body (model.Locale), while the target locale
            // comes from the query.
            var model = GetModel<PageModel>();

            // The copy is made first; its returned reference, not the route id, is then used to
            // read back the result.
            ContentReference resId = contentUpdateService.CreateLanguageCopy(id, model.Locale, targetLocale, model, xhtmlEditorRender ?? false);
            // A null locale is passed so the details follow the language carried by resId itself.
            return JsonResult(pageContentService.GetDetails(resId, null, false, xhtmlEditorRender ?? false));
        });
    }

    /// <summary>
    /// Updates the page by the locale of the posted model. <br />
    /// If localization exists in the page – it updates localization.<br />
    /// Otherwise it creates the new localization translation
    /// </summary>
    [HttpPut]
    [Route("{id}")]
    public ActionResult Update(bool? xhtmlEditorRender)
    {
        return InvokeSafely(() =>
        {
            // The route id is not bound; model.Id from the body decides which page is updated.
            var model = GetModel<PageModel>();

            // The service either updates the existing localization or creates a new one, so the
            // returned reference may differ from model.Id.
            ContentReference locResId = contentUpdateService.Update(model.Id, model, xhtmlEditorRender ?? false);
            return JsonResult(pageContentService.GetDetails(locResId, null, false, xhtmlEditorRender ?? false));
        });
    }

    /// <summary>
    /// Updates the page's status.
    /// </summary>
    [HttpPost]
    [Route("{id}/status")]
    public ActionResult Status(string id, bool? xhtmlEditorRender)
    {
        return InvokeSafely(() =>
        {
            // The body may be absent; a null model or action falls back to SaveAction.Default.
            var model = GetModel<StatusActionModel>();

            ContentReference locResId = contentUpdateService.SetStatus(id, model?.Action ?? SaveAction.Default);
            return JsonResult(pageContentService.GetDetails(locResId, null, false, xhtmlEditorRender ?? false));
        });
    }

    /// <summary>
    /// Returns the url of page preview
    /// </summary>
    [HttpGet]
    [Route("{id}/preview")]
    public ActionResult Preview(string id, string locale, string basePreviewUrl)
    {
        return InvokeSafely(() =>
        {
            // The caller's Authorization header is passed on so the preview service can reuse the
            // same credentials.
            PreviewResult previewResult = previewService.GetPreview(id, locale, Request.Headers[AuthorizationHeaderName], basePreviewUrl);
            // GetPreviewResult rather than JsonResult shapes the output, since a preview result is
            // not plain data.
            return GetPreviewResult(previewResult);
        });
    }

    /// <summary>
    /// Returns page's preview info
    /// </summary>
    [HttpGet]
    [Route("{id}/preview/info")]
    public ActionResult PreviewInfo(string id, string locale, string basePreviewUrl)
    {
        return InvokeSafely(() => JsonResult(previewService.GetInfo(id, locale, basePreviewUrl)));
    }

    /// <summary>
    /// Returns the url of asset folder.
    /// </summary>
    /// <param name="id">Content ID of the Start page.</param>
    [HttpGet]
    [Route("{id}/asset-folder")]
    public ActionResult AssetFolder(string id)
    {
        return InvokeSafely(() => JsonResult(pageContentService.GetAssetFolder(id)));
    }
}

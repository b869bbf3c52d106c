/*
 * Serves the "blocks" REST routes for listing, reading, versioning, localizing, updating and
 * previewing block content. Each action runs inside InvokeSafely, so exceptions become JSON error
 * payloads rather than failed requests. Reads go to IBlockContentService. Writes go to
 * IContentUpdateService, and the returned content reference is then fed back to
 * IBlockContentService.GetDetails, so every write answers with the updated content's details.
 * Preview requests go to IReferencedContentPreviewService, which is given the caller's
 * Authorization header.
 */
using System;
using System.Net.Http;
using EPiServer.Core;
using EPiServer.DataAccess;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Lanvodex.Translation.Core.ApiConventions.Internal;
using Lanvodex.Translation.Core.Business.Services;
using Lanvodex.Translation.Core.Business.Services.Block;
using Lanvodex.Translation.Core.Business.Services.Preview;
using Lanvodex.Translation.Core.Models;
using Lanvodex.Translation.Core.Models.Parameters.Binders;

namespace Lanvodex.Translation.Core.Controllers
{
    /// <summary>
    /// Access requires the LanvodexAuthorizationPolicy policy.
    /// </summary>
    [PridavanApiController]
    [Authorize(Policy = "LanvodexAuthorizationPolicy")]
    [ApiController]
    [Route("blocks")]
    public class SmtBlockController : SmtBaseController
    {
        private readonly IBlockContentService contentService;
        private readonly IContentUpdateService contentUpdateService;
        private readonly IReferencedContentPreviewService previewService;

        public SmtBlockController(IBlockContentService contentService,
            IContentUpdateService contentUpdateService,
            IReferencedContentPreviewService previewService)
        {
            this.contentService = contentService;
            this.contentUpdateService = contentUpdateService;
            this.previewService = previewService;
        }

        [HttpGet]
        public ActionResult GetChildren(string parentId, string locale, Guid? siteId)
        {
            return InvokeSafely(() =>
            {
                // Paging, filtering and sorting options are read straight from the request by the
                // binders rather than bound as action parameters.
                Models.Parameters.Pagination pagination = PaginationDataBinder.GetPagination(Request);
                Models.Parameters.Filter filter = FilterDataBinder.GetFilter(Request);
                Models.Parameters.Sort sort = SortDataBinder.GetSort(Request);

                return JsonResult(contentService.GetChildren(parentId, locale, pagination, filter, sort, siteId));
            });
        }

        /// <summary>
        /// The route id names the content being copied. The source language comes from the body's
        /// Locale, and targetLocale from the query string.
        /// </summary>
        [HttpPost]
        [Route("{id}/versions/new")]
        public ActionResult CreateLocale(string id, string targetLocale, bool? xhtmlEditorRender)
        {
            return InvokeSafely(() =>
            {
                var model = GetModel<BlockModel>();
                // An omitted xhtmlEditorRender is treated as false here and in every action below.
                var version = contentUpdateService.CreateLanguageCopy(id, model.Locale, targetLocale, model, xhtmlEditorRender ?? false);
                return JsonResult(contentService.GetDetails(version, xhtmlEditorRender: xhtmlEditorRender ?? false));
            });
        }

        /// <summary>
        /// The route declares {id}, but the content to update is located by the body's Id.
        /// </summary>
        [HttpPut]
        [Route("{id}")]
        public ActionResult Update(bool? xhtmlEditorRender)
        {
            return InvokeSafely(() =>
            {
                var model = GetModel<BlockModel>();
                // Update returns a content reference, which is fed into GetDetails so the response
                // shows the saved state.
                var contentRef = contentUpdateService.Update(model.Id, model, xhtmlEditorRender ?? false);
                return JsonResult(contentService.GetDetails(contentRef, xhtmlEditorRender: xhtmlEditorRender ?? false));
            });
        }

        [HttpGet]
        [Route("{id}/refs")]
        public ActionResult References(string id, string locale, bool? xhtmlEditorRender)
        {
            return InvokeSafely(() =>
            {
                return JsonResult(contentService.GetReferences(id, locale, xhtmlEditorRender ?? false));
            });
        }

        /// <summary>
        /// A missing showAll flag is treated as false.
        /// </summary>
        [HttpGet]
        [Route("{id}")]
        public ActionResult Details(string id, string locale, bool? showAll, bool? xhtmlEditorRender)
        {
            return InvokeSafely(() =>
            {
                return JsonResult(contentService.GetDetails(id, locale, showAll ?? false, xhtmlEditorRender ?? false));
            });
        }

        [HttpGet]
        [Route("{id}/versions")]
        public ActionResult GetVersions(string id, string locale, bool? showAll)
        {
            return InvokeSafely(() =>
            {
                return JsonResult(contentService.GetVersions(id, locale, showAll ?? false));
            });
        }

        [HttpGet]
        [Route("{id}/versions/last")]
        public ActionResult GetLastVersion(string id, string locale, bool? showAll, bool? xhtmlEditorRender)
        {
            return InvokeSafely(() =>
            {
                return JsonResult(contentService.GetLastVersion(id, locale, showAll ?? false, xhtmlEditorRender ?? false));
            });
        }

        /// <summary>
        /// Returns the rendered preview itself, as HTML or a truncated error body, via
        /// GetPreviewResult.
        /// </summary>
        [HttpGet]
        [Route("{id}/preview")]
        public ActionResult Preview(string id, string locale, string mode, string basePreviewUrl)
        {
            return InvokeSafely(() =>
            {
                // A blank or missing mode means Self. Otherwise the text is parsed
                // case-insensitively against PreviewMode.
                var previewMode = PreviewMode.Self;
                if (!string.IsNullOrWhiteSpace(mode))
                {
                    Enum.TryParse(mode, true, out previewMode);
                }

                // The caller's Authorization header is passed on to the preview service.
                var previewResult = previewService.GetPreview(id, locale, previewMode, Request.Headers[AuthorizationHeaderName], basePreviewUrl);
                return GetPreviewResult(previewResult);
            });
        }

        /// <summary>
        /// Takes the same inputs as Preview but returns the preview service's info object as JSON
        /// and forwards no Authorization header.
        /// </summary>
        [HttpGet]
        [Route("{id}/preview/info")]
        public ActionResult PreviewInfo(string id, string locale, string mode, string basePreviewUrl)
        {
            return InvokeSafely(() =>
            {
                var previewMode = PreviewMode.Self;
                if (!string.IsNullOrWhiteSpace(mode))
                {
                    Enum.TryParse(mode, true, out previewMode);
                }

                var previewInfo = previewService.GetInfo(id, locale, previewMode, basePreviewUrl);
                return JsonResult(previewInfo);
            });
        }

        [HttpPost]
        [Route("{id}/status")]
        public ActionResult Status(string id, bool? xhtmlEditorRender)
        {
            return InvokeSafely(() =>
            {
                // The body is optional: a null model falls back to SaveAction.Default.
                var model = GetModel<StatusActionModel>();
                var contentRef = contentUpdateService.SetStatus(id, model?.Action ?? SaveAction.Default);
                return JsonResult(contentService.GetDetails(contentRef, xhtmlEditorRender: xhtmlEditorRender ?? false));
            });
        }

        /// <summary>
        /// Returns whatever IBlockContentService reports as the asset folder for the given id.
        /// </summary>
        [HttpGet]
        [Route("{id}/asset-folder")]
        public ActionResult AssetFolder(string id)
        {
            return InvokeSafely(() =>
            {
                return JsonResult(contentService.GetAssetFolder(id));
            });
        }
    }
}

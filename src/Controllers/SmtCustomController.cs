/*
 * Exposes translation operations for custom content over HTTP under the "custom" route. Each
 * action runs its body through the inherited InvokeSafely wrapper and returns JSON or a preview
 * result. Reads go to the custom content service. Writes (language copies, updates and status
 * changes) go to the content update service, and each write action then reloads the resulting
 * content reference through the content service, so the caller receives fresh details. Preview
 * actions parse an optional mode string and delegate to the referenced-content preview service,
 * and optional boolean query values default to false.
 */
using EPiServer.Core;
using EPiServer.DataAccess;
using EPiServer.Web.Routing;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanvodex.Translation.Core.ApiConventions.Internal;
using Lanvodex.Translation.Core.Business.Services;
using Lanvodex.Translation.Core.Business.Services.Custom;
using Lanvodex.Translation.Core.Business.Services.Media;
using Lanvodex.Translation.Core.Business.Services.Preview;
using Lanvodex.Translation.Core.Models;
using Lanvodex.Translation.Core.Models.Parameters.Binders;
using System;
using System.Linq;

namespace Lanvodex.Translation.Core.Controllers
{
    /// <summary>
    /// API controller for custom content type
    /// </summary>
    [Authorize(Policy = "LanvodexAuthorizationPolicy")]
    [ApiController]
    [Route("custom")]
    [PridavanApiController]
    public class SmtCustomController : SmtBaseController
    {
        /// <summary>
        /// Serves every read in this controller: children, details, references and versions, plus
        /// the reload that follows each write.
        /// </summary>
        private readonly ICustomContentService contentService;
        /// <summary>
        /// Performs the writes and returns the content reference that the action then reloads
        /// through contentService.
        /// </summary>
        private readonly IContentUpdateService contentUpdateService;
        /// <summary>
        /// Builds previews and preview info for a content item in a chosen PreviewMode.
        /// </summary>
        private readonly IReferencedContentPreviewService previewService;

        /// <summary>
        /// The constructor only stores the injected services and does not check them.
        /// </summary>
        public SmtCustomController(
            ICustomContentService contentService,
            IContentUpdateService contentUpdateService,
            IReferencedContentPreviewService previewService)
        {
            this.contentService = contentService;
            this.contentUpdateService = contentUpdateService;
            this.previewService = previewService;
        }


        /// <summary>
        /// Return the pages and folders under the specified content reference
        /// </summary>
        [HttpGet]
        public ActionResult GetChildren(string parentId, string locale, Guid? siteId)
        {
            // With no Route attribute of its own, this action answers GET on the controller's base
            // route, and parentId, locale and siteId come from the query string.
            return InvokeSafely(() =>
            {
                // Paging, filter and sort are read straight from the request by the binders rather
                // than bound as action parameters, so they do not appear in the signature.
                var pagination = PaginationDataBinder.GetPagination(Request);
                var filter = FilterDataBinder.GetFilter(Request);
                var sort = SortDataBinder.GetSort(Request);
                // A missing siteId reaches the service as null.
                return JsonResult(contentService.GetChildren(parentId, locale, pagination, filter, sort, siteId));
            });
        }

        /// <summary>
        /// Create new locale. Copy /copy will be created. 
        /// Search for child media files and copy them, too.
        /// Create and publish new locale
        /// </summary>
        [HttpPost]
        [Route("{id}/versions/new")]
        public ActionResult CreateLocale(string id, string targetLocale, bool? xhtmlEditorRender)
        {
            return InvokeSafely(() =>
            {
                // The body supplies the content and the source locale, the route id names the
                // item, and targetLocale from the query names the new language.
                var customModel = GetModel<CustomTypeModel>();
                // The call returns the reference of the new language copy, and xhtmlEditorRender
                // falls back to false when omitted.
                var contentRef = contentUpdateService.CreateLanguageCopy(id, customModel.Locale, targetLocale, customModel, xhtmlEditorRender ?? false);
                // Details are reloaded from the returned reference rather than from id, so the
                // response describes the newly created locale.
                return JsonResult(contentService.GetDetails(contentRef, xhtmlEditorRender: xhtmlEditorRender ?? false));
            });
        }

        /// <summary>
        /// Update this block and do check-in. Create and save new translations for downloaded content.
        /// Media files from itemIds will be validated and copied to the system, too.
        /// </summary>
        [HttpPut]
        [Route("{id}")]
        public ActionResult Update(bool? xhtmlEditorRender)
        {
            return InvokeSafely(() =>
            {
                // No parameter binds the route {id} segment, so the item to update is identified
                // only by the Id inside the request body.
                var customModel = GetModel<CustomTypeModel>();
                var contentRef = contentUpdateService.Update(customModel.Id, customModel, xhtmlEditorRender ?? false);
                // The response reflects the content reference returned by Update, not the
                // submitted model.
                return JsonResult(contentService.GetDetails(contentRef, xhtmlEditorRender: xhtmlEditorRender ?? false));
            });
        }

        /// <summary>
        /// Get references of the content.
        /// </summary>
        [HttpGet]
        [Route("{id}/refs")]
        public ActionResult References(string id, string locale, bool? xhtmlEditorRender)
        {
            return InvokeSafely(() =>
            {
                return JsonResult(contentService.GetReferences(id, locale, xhtmlEditorRender ?? false));
            });
        }

        [HttpGet]
        [Route("{id}")]
        public ActionResult Details(string id, string locale, bool? showAll, bool? xhtmlEditorRender)
        {
            return InvokeSafely(() =>
            {
                // showAll and xhtmlEditorRender fall back to false when absent from the query.
                return JsonResult(contentService.GetDetails(id, locale, showAll ?? false, xhtmlEditorRender ?? false));
            });
        }

        /// <summary>
        /// Get history/versions of the block.
        /// </summary>
        [HttpGet]
        [Route("{id}/versions")]
        public ActionResult GetVersions(string id, string locale, bool? showAll)
        {
            return InvokeSafely(() =>
            {
                return JsonResult(contentService.GetVersions(id, locale, showAll ?? false));
            });
        }

        /// <summary>
        /// Get last details about block.
        /// Getting the most recent details about block.
        /// This is determined by published version of content if there are none or the most recently saved version.
        /// </summary>
        [HttpGet]
        [Route("{id}/versions/last")]
        public ActionResult GetLastVersion(string id, string locale, bool? showAll, bool? xhtmlEditorRender)
        {
            return InvokeSafely(() =>
            {
                return JsonResult(contentService.GetLastVersion(id, locale, showAll ?? false, xhtmlEditorRender ?? false));
            });
        }

        [HttpGet]
        [Route("{id}/preview")]
        public ActionResult Preview(string id, string locale, string mode, string basePreviewUrl)
        {
            return InvokeSafely(() =>
            {
                // Self is kept when mode is missing, empty or whitespace.
                PreviewMode previewMode = PreviewMode.Self;
                if (!String.IsNullOrWhiteSpace(mode))
                {
                    // Names match case-insensitively, so "self" and "SELF" both give Self. On
                    // failure TryParse overwrites previewMode with the enum's zero value, which is
                    // Self only if Self is zero, and the ignored result means an unknown mode
                    // raises no error.
                    Enum.TryParse(mode, true, out previewMode);                    
                }
                // The header named by AuthorizationHeaderName is read from the incoming request
                // and passed on with basePreviewUrl.
                var previewResult = previewService.GetPreview(id, locale, previewMode, Request.Headers[AuthorizationHeaderName], basePreviewUrl);
                // GetPreviewResult turns the service result into the action result instead of
                // JsonResult.
                return GetPreviewResult(previewResult);
            });
        }

        [HttpGet]
        [Route("{id}/preview/info")]
        public ActionResult PreviewInfo(string id, string locale, string mode, string basePreviewUrl)
        {
            return InvokeSafely(() =>
            {
                PreviewMode previewMode = PreviewMode.Self;
                if (!String.IsNullOrWhiteSpace(mode))
                {
                    Enum.TryParse(mode, true, out previewMode);
                }
                // Mode parsing matches Preview, but no header is forwarded and the info comes back
                // as JSON.
                return JsonResult(previewService.GetInfo(id, locale, previewMode, basePreviewUrl));
            });
        }

        [HttpPost]
        [Route("{id}/status")]
        public ActionResult Status(string id, bool? xhtmlEditorRender)
        {
            return InvokeSafely(() =>
            {
                // If GetModel yields null, the action below falls back to SaveAction.None.
                var actionModel = GetModel<StatusActionModel>();
                var contentRef = contentUpdateService.SetStatus(id, actionModel?.Action ?? SaveAction.None);
                // Details are reloaded from the reference returned by SetStatus, so the response
                // shows the state after the status change.
                return JsonResult(contentService.GetDetails(contentRef, xhtmlEditorRender: xhtmlEditorRender ?? false));
            });
        }
    }
}

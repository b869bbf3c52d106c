/*
 * Exposes translation operations for media content over HTTP under the "media" route, mirroring
 * the custom-content controller but bound to MediaModel and the media content service. Every
 * action wraps its work in the inherited InvokeSafely. Reads go to the media service. Language
 * copies, updates and status changes go to the content update service, whose returned reference is
 * then reloaded through the media service so the response shows the stored result. Preview and
 * preview-info actions parse an optional mode and call the referenced-content preview service.
 */
using EPiServer.Core;
using EPiServer.DataAccess;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanvodex.Translation.Core.ApiConventions.Internal;
using Lanvodex.Translation.Core.Business.Services;
using Lanvodex.Translation.Core.Business.Services.Media;
using Lanvodex.Translation.Core.Business.Services.Preview;
using Lanvodex.Translation.Core.Models;
using Lanvodex.Translation.Core.Models.Parameters.Binders;
using System;

namespace Lanvodex.Translation.Core.Controllers
{
    /// <summary>
    /// API controller for media content type
    /// </summary>
    [Authorize(Policy = "LanvodexAuthorizationPolicy")]
    [ApiController]
    [Route("media")]
    [PridavanApiController]
    public class SmtMediaController : SmtBaseController
    {
        /// <summary>
        /// Serves reads for media items and reloads each item after a write.
        /// </summary>
        private readonly IMediaContentService contentService;
        /// <summary>
        /// Performs the media writes and returns the reference to reload.
        /// </summary>
        private readonly IContentUpdateService contentUpdateService;
        /// <summary>
        /// Produces the preview result and preview info for media items.
        /// </summary>
        private readonly IReferencedContentPreviewService previewService;

        /// <summary>
        /// The constructor only keeps the injected services and does not check them.
        /// </summary>
        public SmtMediaController(
            IMediaContentService contentService,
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
            // Without its own Route attribute, this action is reached by GET on the "media" base
            // route, with its arguments taken from the query string.
            return InvokeSafely(() =>
            {
                // The paging, filtering and sorting binders read the raw request, so these values
                // are not action parameters.
                var pagination = PaginationDataBinder.GetPagination(Request);
                var filter = FilterDataBinder.GetFilter(Request);
                var sort = SortDataBinder.GetSort(Request);
                // A null siteId is handed to the service unchanged.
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
                // The source locale and content come from the body, while the route id and the
                // targetLocale query value select the item and the new language.
                var mediaModel = GetModel<MediaModel>();
                // The call yields the reference of the created language copy, and
                // xhtmlEditorRender defaults to false.
                var contentRef = contentUpdateService.CreateLanguageCopy(id, mediaModel.Locale, targetLocale, mediaModel, xhtmlEditorRender ?? false);
                // Loading details by the new reference makes the response describe the target
                // locale, not the source.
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
                // The route {id} is not bound, so the media item is chosen only by the Id in the
                // request body.
                var mediaModel = GetModel<MediaModel>();
                var contentRef = contentUpdateService.Update(mediaModel.Id, mediaModel, xhtmlEditorRender ?? false);
                // The response is rebuilt from the reference that Update returns.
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
                // xhtmlEditorRender defaults to false when the query omits it.
                return JsonResult(contentService.GetReferences(id, locale, xhtmlEditorRender ?? false));
            });
        }

        [HttpGet]
        [Route("{id}")]
        public ActionResult Details(string id, string locale, bool? showAll, bool? xhtmlEditorRender)
        {
            return InvokeSafely(() =>
            {
                // Omitted showAll and xhtmlEditorRender values count as false.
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
                // Omitting showAll passes false to the version listing.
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
                // Self is used when mode is blank or absent.
                PreviewMode previewMode = PreviewMode.Self;
                if (!String.IsNullOrWhiteSpace(mode))
                {
                    // Names match case-insensitively. An unknown mode makes TryParse store the
                    // enum's zero value, and the ignored result lets the request proceed without
                    // an error.
                    Enum.TryParse(mode, true, out previewMode);                    
                }
                // The incoming header named by AuthorizationHeaderName is forwarded along with
                // basePreviewUrl.
                var previewResult = previewService.GetPreview(id, locale, previewMode, Request.Headers[AuthorizationHeaderName], basePreviewUrl);
                // GetPreviewResult produces the response here instead of JsonResult.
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
                // The info is returned as JSON, and unlike Preview no request header is passed
                // along.
                return JsonResult(previewService.GetInfo(id, locale, previewMode, basePreviewUrl));
            });
        }

        [HttpPost]
        [Route("{id}/status")]
        public ActionResult Status(string id, bool? xhtmlEditorRender)
        {
            return InvokeSafely(() =>
            {
                // A null model leads the status call below to use SaveAction.None.
                var actionModel = GetModel<StatusActionModel>();
                var contentRef = contentUpdateService.SetStatus(id, actionModel?.Action ?? SaveAction.None);
                // The response shows the item as it stands after SetStatus, loaded through the
                // returned reference.
                return JsonResult(contentService.GetDetails(contentRef, xhtmlEditorRender: xhtmlEditorRender ?? false));
            });
        }
    }
}

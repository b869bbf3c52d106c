/*
 * Serves the "catalogs" REST routes, mirroring the block endpoints for commerce catalog content.
 * The difference is that every action first checks whether a catalog base type can be resolved. If
 * not, the action returns a 404 JSON result before any other work. Otherwise the action runs
 * inside InvokeSafely: reads go to ICatalogContentService, writes go to IContentUpdateService with
 * the returned reference passed back to GetDetails, and previews go to
 * IReferencedContentPreviewService.
 */
using System;
using EPiServer.Core;
using EPiServer.DataAccess;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanvodex.Translation.Core.ApiConventions.Internal;
using Lanvodex.Translation.Core.Business.Services;
using Lanvodex.Translation.Core.Business.Services.Catalog;
using Lanvodex.Translation.Core.Business.Services.Preview;
using Lanvodex.Translation.Core.Models;
using Lanvodex.Translation.Core.Models.Parameters.Binders;

namespace Lanvodex.Translation.Core.Controllers
{
    [Authorize(Policy = "LanvodexAuthorizationPolicy")]
    [ApiController]
    [Route("catalogs")]
    [PridavanApiController]
    public class SmtCatalogController : SmtBaseController
    {
        private readonly ICatalogContentService catalogContentService;
        private readonly IContentUpdateService contentUpdateService;
        private readonly IReferencedContentPreviewService previewService;
        /// <summary>
        /// Holds whether commerce catalog support is available. It is computed lazily, once per
        /// controller instance, on the first action that reads it.
        /// </summary>
        private readonly Lazy<bool> epiCommerceSupport;

        public SmtCatalogController(ICatalogContentService catalogContentService,
            IContentUpdateService contentUpdateService,
            IReferencedContentPreviewService previewService,
            ICatalogAssemblyProvider catalogAssemblyProvider)
        {
            this.catalogContentService = catalogContentService;
            this.contentUpdateService = contentUpdateService;
            this.previewService = previewService;
            // Support counts as available when the provider returns a non-null catalog base type.
            this.epiCommerceSupport = new Lazy<bool>(() => catalogAssemblyProvider.GetCatalogBaseType() != null);
        }

        /// <summary>
        /// Paging, filtering and sorting come from the request through the binders, as in the block
        /// controller.
        /// </summary>
        [HttpGet]
        public ActionResult GetChildren(string parentId, string locale, Guid? siteId)
        {
            // This check sits outside InvokeSafely, so a missing commerce setup yields a real HTTP
            // 404 rather than a 200 error payload. An exception from the provider here is not
            // caught by InvokeSafely.
            if (!epiCommerceSupport.Value)
            {
                return GetNotFoundResult("EPiServer Commerce is not supported");
            }

            return InvokeSafely(() =>
            {
                Models.Parameters.Pagination pagination = PaginationDataBinder.GetPagination(Request);
                Models.Parameters.Filter filter = FilterDataBinder.GetFilter(Request);
                Models.Parameters.Sort sort = SortDataBinder.GetSort(Request);

                return JsonResult(catalogContentService.GetChildren(parentId, locale, pagination, filter, sort, siteId));
            });
        }

        [HttpGet]
        [Route("{id}")]
        public ActionResult Details(string id, string locale, bool? showAll, bool? xhtmlEditorRender)
        {
            if (!epiCommerceSupport.Value)
            {
                return GetNotFoundResult("EPiServer Commerce is not supported");
            }

            return InvokeSafely(() =>
            {
                // Missing showAll and xhtmlEditorRender flags both default to false.
                return JsonResult(catalogContentService.GetDetails(id, locale, showAll ?? false, xhtmlEditorRender ?? false));
            });
        }

        [HttpGet]
        [Route("{id}/versions")]
        public ActionResult GetVersions(string id, string locale, bool? showAll)
        {
            if (!epiCommerceSupport.Value)
            {
                return GetNotFoundResult("EPiServer Commerce is not supported");
            }

            return InvokeSafely(() =>
            {
                return JsonResult(catalogContentService.GetVersions(id, locale, showAll ?? false));
            });
        }

        [HttpGet]
        [Route("{id}/versions/last")]
        public ActionResult GetLastVersion(string id, string locale, bool? showAll, bool? xhtmlEditorRender)
        {
            if (!epiCommerceSupport.Value)
            {
                return GetNotFoundResult("EPiServer Commerce is not supported");
            }

            return InvokeSafely(() =>
            {
                return JsonResult(catalogContentService.GetLastVersion(id, locale, showAll ?? false, xhtmlEditorRender ?? false));
            });
        }

        /// <summary>
        /// The source language is the body's Locale, and the target language comes from the
        /// targetLocale query value.
        /// </summary>
        [HttpPost]
        [Route("{id}/versions/new")]
        public ActionResult CreateLocale(string id, string targetLocale, bool? xhtmlEditorRender)
        {
            if (!epiCommerceSupport.Value)
            {
                return GetNotFoundResult("EPiServer Commerce is not supported");
            }

            return InvokeSafely(() =>
            {
                // The body is deserialized as CatalogModel rather than the block model, though the
                // same update service handles both.
                var model = GetModel<CatalogModel>();
                var version = contentUpdateService.CreateLanguageCopy(id, model.Locale, targetLocale, model, xhtmlEditorRender ?? false);
                return JsonResult(catalogContentService.GetDetails(version, xhtmlEditorRender: xhtmlEditorRender ?? false));
            });
        }

        /// <summary>
        /// The content to update is identified by the body's Id, not by the {id} route value.
        /// </summary>
        [HttpPut]
        [Route("{id}")]
        public ActionResult Update(bool? xhtmlEditorRender)
        {
            if (!epiCommerceSupport.Value)
            {
                return GetNotFoundResult("EPiServer Commerce is not supported");
            }

            return InvokeSafely(() =>
            {
                var model = GetModel<CatalogModel>();
                // The reference returned by Update is used to reload details, so the response
                // reflects the saved content.
                var contentRef = contentUpdateService.Update(model.Id, model, xhtmlEditorRender ?? false);
                return JsonResult(catalogContentService.GetDetails(contentRef, xhtmlEditorRender: xhtmlEditorRender ?? false));
            });
        }

        [HttpGet]
        [Route("{id}/refs")]
        public ActionResult References(string id, string locale, bool? xhtmlEditorRender)
        {
            if (!epiCommerceSupport.Value)
            {
                return GetNotFoundResult("EPiServer Commerce is not supported");
            }

            return InvokeSafely(() =>
            {
                return JsonResult(catalogContentService.GetReferences(id, locale, xhtmlEditorRender ?? false));
            });
        }

        /// <summary>
        /// Routes the request to the shared preview service with the caller's Authorization header.
        /// A non-200 preview is returned with its status and a body cut to 500 characters.
        /// </summary>
        [HttpGet]
        [Route("{id}/preview")]
        public ActionResult Preview(string id, string locale, string mode, string basePreviewUrl)
        {
            if (!epiCommerceSupport.Value)
            {
                return GetNotFoundResult("EPiServer Commerce is not supported");
            }

            return InvokeSafely(() =>
            {
                // A blank mode means Self. Any other value is parsed case-insensitively against
                // PreviewMode.
                var previewMode = PreviewMode.Self;
                if (!string.IsNullOrWhiteSpace(mode))
                {
                    Enum.TryParse(mode, true, out previewMode);
                }

                var previewResult = previewService.GetPreview(id, locale, previewMode, Request.Headers[AuthorizationHeaderName], basePreviewUrl);
                return GetPreviewResult(previewResult);
            });
        }

        /// <summary>
        /// Same mode handling as Preview, but it returns the info object as JSON and passes no
        /// Authorization header.
        /// </summary>
        [HttpGet]
        [Route("{id}/preview/info")]
        public ActionResult PreviewInfo(string id, string locale, string mode, string basePreviewUrl)
        {
            if (!epiCommerceSupport.Value)
            {
                return GetNotFoundResult("EPiServer Commerce is not supported");
            }
            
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

        /// <summary>
        /// Applies a save action to the catalog content and returns the resulting details.
        /// </summary>
        [HttpPost]
        [Route("{id}/status")]
        public ActionResult Status(string id, bool? xhtmlEditorRender)
        {
            if (!epiCommerceSupport.Value)
            {
                return GetNotFoundResult("EPiServer Commerce is not supported");
            }

            return InvokeSafely(() =>
            {
                var model = GetModel<StatusActionModel>();
                // A missing or null body gives a null model, so SaveAction.Default is used.
                var contentRef = contentUpdateService.SetStatus(id, model?.Action ?? SaveAction.Default);
                return JsonResult(catalogContentService.GetDetails(contentRef, xhtmlEditorRender: xhtmlEditorRender ?? false));
            });
        }
    }
}

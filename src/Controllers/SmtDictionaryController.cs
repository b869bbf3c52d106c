/*
 * Serves lookup data to clients: locales, content types and their fields, system and site
 * settings, search-provider descriptions, features, and a few catalog and forms type names. Each
 * action wraps its body in the inherited InvokeSafely and returns JSON. Most actions pass through
 * a single service call. ContentTypes and ContentTypeFields first parse their string inputs, and
 * the catalog and forms actions format one text value instead of returning a structured object.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanvodex.Translation.Core.ApiConventions.Internal;
using Lanvodex.Translation.Core.Business.Exceptions;
using Lanvodex.Translation.Core.Business.Services;
using Lanvodex.Translation.Core.Business.Services.ContentType;
using Lanvodex.Translation.Core.Business.Services.SystemInfo;
using Lanvodex.Translation.Core.Models;
using System;
using System.Globalization;

namespace Lanvodex.Translation.Core.Controllers
{
    /// <summary>
    /// API controller for listing things dictionary-related
    /// </summary>
    [Authorize(Policy = "LanvodexAuthorizationPolicy")]
    [ApiController]
    [Route("dictionary")]
    [PridavanApiController]
    public class SmtDictionaryController : SmtBaseController
    {
        /// <summary>
        /// Supplies locales, content types and the fields of a given content type.
        /// </summary>
        private readonly IContentTypeService contentTypeService;
        /// <summary>
        /// Supplies system settings, search-provider descriptions, site definitions and features.
        /// </summary>
        private readonly ISystemInfoService systemInfoService;
        /// <summary>
        /// Resolves the catalog base type and root link used by the catalog endpoints.
        /// </summary>
        private readonly ICatalogAssemblyProvider catalogAssemblyProvider;
        /// <summary>
        /// Resolves the generic list property type reported by the forms endpoint.
        /// </summary>
        private readonly IFormsAssemblyProvider formAssemblyProvider;

        /// <summary>
        /// The constructor only stores the injected services and does not check them.
        /// </summary>
        public SmtDictionaryController(
            IContentTypeService contentTypeService,
            ISystemInfoService systemInfoService,
            ICatalogAssemblyProvider catalogAssemblyProvider,
            IFormsAssemblyProvider formAssemblyProvider)
        {
            this.contentTypeService = contentTypeService;
            this.systemInfoService = systemInfoService;
            this.catalogAssemblyProvider = catalogAssemblyProvider;
            this.formAssemblyProvider = formAssemblyProvider;
        }

        /// <summary>
        /// Get locales and languages 
        /// </summary>
        [HttpGet]
        [Route("locales")]
        public ActionResult Locales()
        {
            return InvokeSafely(() =>
            {
                // No parameters are involved, so the result depends only on the service.
                return JsonResult(contentTypeService.ListLocales());
            });
        }

        /// <summary>
        /// Get all available content types ordered by name
        /// </summary>
        [HttpGet]
        [Route("content-types")]
        public ActionResult ContentTypes(string filter, bool? includeUnlocalizable)
        {
            return InvokeSafely(() =>
            {
                // Undefined is kept when filter is missing, empty or whitespace.
                ContentModelType modelType = ContentModelType.Undefined;
                if (!String.IsNullOrWhiteSpace(filter))
                {
                    // Matching is case-insensitive. An unmatched filter makes TryParse set
                    // modelType to the enum's zero value, and because the failure is ignored the
                    // request still succeeds with that value.
                    Enum.TryParse(filter, true, out modelType);
                }
                // includeUnlocalizable falls back to false when absent.
                return JsonResult(contentTypeService.ListContentTypes(modelType, includeUnlocalizable ?? false));
            });
        }

        /// <summary>
        /// Get all available content type fields ordered by name
        /// </summary>
        [HttpGet]
        [Route("content-types/{id}/fields")]
        public ActionResult ContentTypeFields(string id, bool? showAll)
        {
            return InvokeSafely(() =>
            {
                // NumberStyles.Number with the invariant culture accepts surrounding whitespace, a
                // leading sign, comma group separators and a zero-only fraction. For example, "
                // 1,234 " gives 1234 and "12.0" gives 12, while "12.5" and "abc" fail.
                if (!int.TryParse(id, NumberStyles.Number, CultureInfo.InvariantCulture, out int contentTypeId))
                {
                    // The exception is thrown inside the wrapped lambda and names the offending
                    // parameter as "id".
                    throw new InvalidParameterException($"Unknown contentTypeId=\"{id}\". It must be integer", nameof(id));
                }
                // showAll falls back to false when absent from the query.
                return JsonResult(contentTypeService.ListContentTypeFields(contentTypeId, showAll ?? false));
            });
        }

        /// <summary>
        /// Get URL and other system settings
        /// </summary>
        [HttpGet]
        [Route("system-info")]
        public ActionResult GetSystemInfo()
        {
            return InvokeSafely(() =>
            {
                // GetInfo receives the whole current request rather than selected values from it.
                return JsonResult(systemInfoService.GetInfo(Request));
            });
        }

        /// <summary>
        /// Get all implementations of IContentApiSearch
        /// </summary>
        [HttpGet]
        [Route("system-info/search-providers")]
        public ActionResult GetProviders()
        {
            return InvokeSafely(() =>
            {
                // Returns the set of search providers, while the routes below each ask for a
                // single provider kind.
                return JsonResult(systemInfoService.GetSearchProviders());
            });
        }

        /// <summary>
        /// Get PageSearchProvider from EPiServer.ServiceLocation
        /// </summary>
        [HttpGet]
        [Route("system-info/search-providers/page")]
        public ActionResult GetPageSearchProvider()
        {
            return InvokeSafely(() =>
            {
                // Each of these provider endpoints differs only in which systemInfoService getter
                // it calls.
                return JsonResult(systemInfoService.GetPageSearchProvider());
            });
        }

        /// <summary>
        /// Get BlockSearchProvider from EPiServer.ServiceLocation
        /// </summary>
        [HttpGet]
        [Route("system-info/search-providers/block")]
        public ActionResult GetBlockSearchProvider()
        {
            return InvokeSafely(() =>
            {
                // Asks the same service for the block search provider.
                return JsonResult(systemInfoService.GetBlockSearchProvider());
            });
        }

        /// <summary>
        /// Get MediaSearchProvider from EPiServer.ServiceLocation
        /// </summary>
        [HttpGet]
        [Route("system-info/search-providers/media")]
        public ActionResult GetMediaSearchProvider()
        {
            return InvokeSafely(() =>
            {
                // Asks the same service for the media search provider.
                return JsonResult(systemInfoService.GetMediaSearchProvider());
            });
        }

        /// <summary>
        /// Get CatalogSearchProvider from EPiServer.ServiceLocation
        /// </summary>
        [HttpGet]
        [Route("system-info/search-providers/catalog")]
        public ActionResult GetCatalogSearchProvider()
        {
            return InvokeSafely(() =>
            {
                // Asks the same service for the catalog search provider.
                return JsonResult(systemInfoService.GetCatalogSearchProvider());
            });
        }

        /// <summary>
        /// Get CustomSearchProvider from EPiServer.ServiceLocation
        /// </summary>
        [HttpGet]
        [Route("system-info/search-providers/custom")]
        public ActionResult GetCustomSearchProvider()
        {
            return InvokeSafely(() =>
            {
                // Asks the same service for the custom search provider.
                return JsonResult(systemInfoService.GetCustomSearchProvider());
            });
        }

        /// <summary>
        /// Get CatalogBaseType from EPiServer.ServiceLocation
        /// </summary>
        [HttpGet]
        [Route("catalog-base-type")]
        public ActionResult GetCatalogBaseType()
        {
            return InvokeSafely(() =>
            {
                // The result is a plain text string such as "Name = Some.Namespace.Type" wrapped
                // in JSON, not a structured object. catalogBaseType must not be null, or the FullName
                // access throws.
                var catalogBaseType = catalogAssemblyProvider.GetCatalogBaseType();
                return JsonResult((object)$"Name = {catalogBaseType.FullName}");
            });
        }

        /// <summary>
        /// Get CatalogRootLink from EPiServer.ServiceLocation
        /// </summary>
        [HttpGet]
        [Route("catalog-root-link")]
        public ActionResult GetCatalogRootLink()
        {
            return InvokeSafely(() =>
            {
                // The link is formatted through its string conversion, so a null link yields "link
                // = " rather than an exception.
                var link = catalogAssemblyProvider.GetCatalogRootLink();
                return JsonResult((object)$"link = {link}");
            });
        }

        /// <summary>
        /// Get FormGenericListType from EPiServer.ServiceLocation
        /// </summary>
        [HttpGet]
        [ActionName("forms-generic-list-type")]
        [Route("forms-generic-list-type")]
        public ActionResult GetFormGenericListType()
        {
            // ActionName only renames the action, while the URL still comes from the Route
            // attribute.
            return InvokeSafely(() =>
            {
                // The text has the same shape as the catalog base type, and a null type here also
                // makes the FullName access throw inside the wrapper.
                var genericListType = formAssemblyProvider.GetPropertyGenericListType();
                return JsonResult((object)$"Name = {genericListType.FullName}");
            });
        }

        /// <summary>
        /// Get sites
        /// </summary>
        [HttpGet]
        [Route("sites")]
        public ActionResult GetSites()
        {
            return InvokeSafely(() =>
            {
                // Site definitions are returned as given by the service.
                return JsonResult(systemInfoService.GetSiteDefinitions());
            });
        }

        /// <summary>
        /// Get features
        /// </summary>
        [HttpGet]
        [Route("features")]
        public ActionResult GetFeatures()
        {
            return InvokeSafely(() =>
            {
                // Features are returned as given by the service.
                return JsonResult(systemInfoService.GetFeatures());
            });
        }


    }
}

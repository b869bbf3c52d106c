/*
 * Exposes project endpoints under the projects route behind the named authorization policy,
 * passing each request to the project content service. Every action runs inside InvokeSafely and
 * returns through JsonResult, both inherited from SmtBaseController. Route identifiers arrive as
 * strings and are parsed to integers with invariant culture before any service call, so a
 * malformed id fails with InvalidParameterException naming the parameter.
 */
using EPiServer.DataAbstraction;
using EPiServer.ServiceLocation;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Lanvodex.Translation.Core.ApiConventions.Internal;
using Lanvodex.Translation.Core.Business.Exceptions;
using Lanvodex.Translation.Core.Business.Services.Project;
using Lanvodex.Translation.Core.Controllers.Result;
using Lanvodex.Translation.Core.Models;
using Lanvodex.Translation.Core.Models.Parameters.Binders;
using System.Globalization;

namespace Lanvodex.Translation.Core.Controllers;

[Authorize(Policy = "LanvodexAuthorizationPolicy")]
[ApiController]
[Route("projects")]
[PridavanApiController]
public class SmtProjectController : SmtBaseController
{
    private readonly IProjectContentService contentService;

    public SmtProjectController(IProjectContentService contentService)
    {
        this.contentService = contentService;
    }

    /// <summary>
    /// Returns the project by <paramref name="id"/>
    /// </summary>
    [HttpGet]
    [Route("{id}")]
    public ActionResult Get(string id)
    {
        return InvokeSafely(() =>
        {
            // NumberStyles.Number allows surrounding whitespace, a leading sign and thousands
            // separators, so "1,000" parses as 1000 while "12a" throws.
            if (!int.TryParse(id, NumberStyles.Number, CultureInfo.InvariantCulture, out var projectId))
                throw new InvalidParameterException($"Unknown projectId=\"{id}\". It must be integer", nameof(id));

            return JsonResult(contentService.Get(projectId));
        });
    }

    /// <summary>
    /// Returns ProjectList with optional pagination. <br />
    /// <paramref name="status"/> parameter filters projectList with specified status.
    /// </summary>
    /// <param name="status">Projects status</param>
    [HttpGet]
    public ActionResult GetList(string name, string status)
    {
        return InvokeSafely(() =>
        {
            ProjectStatus? pStatus = null;
            // A blank or unparseable status is ignored rather than rejected, leaving pStatus null;
            // matching is case-insensitive, and numeric strings also parse as enum values.
            if (!string.IsNullOrWhiteSpace(status)
                && Enum.TryParse(status, true, out ProjectStatus parsedStatus))
            {
                pStatus = parsedStatus;
            }

            // Pagination comes from the request itself through the binder, not from action
            // parameters; name is passed on as given.
            Models.Parameters.Pagination pagination = PaginationDataBinder.GetPagination(Request);
            return JsonResult(contentService.GetList(name, pStatus, pagination));
        });
    }

    [HttpGet]
    [Route("{id}/items/{itemId}")]
    public ActionResult GetItem(string id, string itemId)
    {
        return InvokeSafely(() =>
        {
            if (!int.TryParse(id, NumberStyles.Number, CultureInfo.InvariantCulture, out var projectId))
                throw new InvalidParameterException($"Unknown projectId=\"{id}\". It must be integer", nameof(id));
            // The ids are checked in order, so when both are malformed the error names id.
            if (!int.TryParse(itemId, NumberStyles.Number, CultureInfo.InvariantCulture, out var projectItemId))
                throw new InvalidParameterException($"Unknown projectItemId=\"{itemId}\". It must be integer", nameof(itemId));
            return JsonResult(contentService.GetItem(projectId, projectItemId));
        });
    }

    [HttpGet]
    [Route("{id}/items")]
    public ActionResult GetItems(string id, string locale, string category, string assetName)
    {
        return InvokeSafely(() =>
        {
            if (!int.TryParse(id, NumberStyles.Number, CultureInfo.InvariantCulture, out var projectId))
                throw new InvalidParameterException($"Unknown projectId=\"{id}\". It must be Integer", nameof(id));

            Models.Parameters.Pagination pagination = PaginationDataBinder.GetPagination(Request);
            // The content model type is read from the request and may be null, which is passed to
            // the service unchanged.
            ContentModelType? modelType = ContentModelTypeDataBinder.GetContentModelType(Request);
            return JsonResult(contentService.GetItems(projectId, pagination, locale, category, assetName, modelType));
        });
    }

    /// <summary>
    /// Adds the specified asset to project pointed by <paramref name="id"/> <br />
    /// <b>The project status must be <c>New</c>. <br /></b>
    /// </summary>
    [HttpPut]
    [Route("{id}/items")]
    public ActionResult AddItems(string id)
    {
        return InvokeSafely(() =>
        {
            if (!int.TryParse(id, NumberStyles.Number, CultureInfo.InvariantCulture, out var projectId))
                throw new InvalidParameterException($"Unknown projectId=\"{id}\". It must be integer", nameof(id));
            // The body model is read only after the id has parsed, so a bad id fails first; the
            // model's AssetId is the single asset added.
            var newProjectItemModel = GetModel<NewProjectItemModel>();
            return JsonResult(contentService.AddItem(projectId, newProjectItemModel.AssetId));
        });
    }
}

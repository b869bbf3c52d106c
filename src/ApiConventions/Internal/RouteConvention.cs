/*
 * Puts a base route, normalized once when the convention is built, in front of every attribute
 * route on a controller. It logs each resulting template and route name.
 */
using EPiServer.Logging;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.AspNetCore.Mvc.Routing;

namespace Lanvodex.Translation.Core.ApiConventions.Internal;

internal class RouteConvention : IControllerModelConvention
{
    private static readonly ILogger logger = LogManager.GetLogger();

    /// <summary>
    /// Built once and reused for every controller this convention is applied to.
    /// </summary>
    private readonly AttributeRouteModel baseRouteModel;

    public RouteConvention(string baseRoute)
    {
        baseRouteModel = new AttributeRouteModel(new RouteAttribute(ToSafeRoute(baseRoute)));
    }

    public void Apply(ControllerModel controller)
    {
        foreach (var selector in controller.Selectors)
        {
            // Selectors without an attribute route, such as conventionally routed actions, are
            // left untouched.
            if (selector.AttributeRouteModel != null)
            {
                // Joins the base template with the controller template, e.g. base "api/lx" and
                // "items" give "api/lx/items". A controller template that starts with "/" or "~/"
                // is absolute, so it is not prefixed.
                selector.AttributeRouteModel =
                    AttributeRouteModel.CombineAttributeRouteModel(baseRouteModel, selector.AttributeRouteModel);
                logger.Information(
                    $"Applied route convention on controller \"{controller.ControllerName}\" template=\"{selector.AttributeRouteModel.Template}\"  name=\"{selector.AttributeRouteModel.Attribute?.Name}\"");
            }
        }
    }

    /// <summary>
    /// Escapes characters that are not valid in a path, e.g. "api/my route" becomes
    /// "/api/my%20route". Null or empty input yields an empty string.
    /// </summary>
    internal static string ToSafeRoute(string route)
    {
        // PathString throws if the value is non-empty and does not start with '/', so a relative
        // route such as "api/x" gets one; the combined templates drop it again.
        var path = new PathString(string.IsNullOrEmpty(route) || route[0] == '/' ? route : "/" + route);
        return path.ToUriComponent();
    }
}

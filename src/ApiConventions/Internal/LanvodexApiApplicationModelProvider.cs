/*
 * Puts a base route in front of the attribute routes of controllers marked with
 * PridavanApiControllerAttribute while MVC builds its application model. The base route is read
 * from options once in the constructor, so it stays fixed for the provider's lifetime. Each marked
 * controller is handed to one shared RouteConvention.
 */
using System.Linq;
using EPiServer.Logging;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.Extensions.Options;

namespace Lanvodex.Translation.Core.ApiConventions.Internal;

internal class LanvodexApiApplicationModelProvider : IApplicationModelProvider
{
    private static readonly ILogger logger = LogManager.GetLogger();

    private readonly IControllerModelConvention controllerRouteConvention;

    public LanvodexApiApplicationModelProvider(IOptions<ApiConventionOptions> options)
    {
        controllerRouteConvention = new RouteConvention(options.Value.BaseRoute);
    }

    /// <summary>
    /// Lower Order values run OnProvidersExecuting earlier, so -200 runs before providers that have
    /// higher values.
    /// </summary>
    public int Order => -200;

    public void OnProvidersExecuted(ApplicationModelProviderContext context)
    {
    }

    public void OnProvidersExecuting(ApplicationModelProviderContext context)
    {
        // Controllers without the marker attribute keep their routes exactly as declared.
        foreach (var controller in context.Result.Controllers.Where(c =>
                     LanvodexApiController(c)
         ))
        {
            controllerRouteConvention.Apply(controller);
        }
    }

    private static bool LanvodexApiController(ControllerModel controllerModel)
    {
        return controllerModel.Attributes.OfType<PridavanApiControllerAttribute>().Any();
    }
}

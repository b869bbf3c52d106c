/*
 * Holds the base route that RouteConvention puts in front of the marked controllers' routes.
 */
namespace Lanvodex.Translation.Core.ApiConventions.Internal;

internal class ApiConventionOptions
{
    public string BaseRoute { get; set; }
}

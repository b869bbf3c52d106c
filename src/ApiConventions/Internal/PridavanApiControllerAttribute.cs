/*
 * Marker attribute, allowed once per class, that opts a controller into the base-route convention.
 */
using System;

namespace Lanvodex.Translation.Core.ApiConventions.Internal;

[AttributeUsage(
    AttributeTargets.Class,
    AllowMultiple = false)]
internal class PridavanApiControllerAttribute : Attribute
{
}

using System;
using Microsoft.AspNetCore.Http;

namespace Lanvodex.Translation.Core.Models.Parameters.Binders;

/// <summary>
/// Reads "contentModelType" from the query string; null (no type filter) when absent.
/// </summary>
public static class ContentModelTypeDataBinder
{
    public static ContentModelType? GetContentModelType(HttpRequest request)
    {
        return Enum.TryParse<ContentModelType>(request.Query["contentModelType"], true, out var type) ? type : null;
    }
}

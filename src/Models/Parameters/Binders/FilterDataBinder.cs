using System;
using EPiServer.Core;
using Microsoft.AspNetCore.Http;

namespace Lanvodex.Translation.Core.Models.Parameters.Binders;

/// <summary>
/// Reads "name", "contentTypeId" and "status" from the query string; null when none is given, so
/// fast paging can apply.
/// </summary>
public static class FilterDataBinder
{
    public static Filter GetFilter(HttpRequest request)
    {
        var query = request.Query;
        if (!query.ContainsKey("name") && !query.ContainsKey("contentTypeId") && !query.ContainsKey("status"))
        {
            return null;
        }

        return new Filter
        {
            Name = query["name"],
            ContentTypeId = int.TryParse(query["contentTypeId"], out var contentTypeId) ? contentTypeId : 0,
            Status = Enum.TryParse<VersionStatus>(query["status"], true, out var status) ? status : null
        };
    }
}

using Microsoft.AspNetCore.Http;

namespace Lanvodex.Translation.Core.Models.Parameters.Binders;

/// <summary>
/// Reads "offset" and "limit" from the query string. Never null: search reads the pagination
/// unchecked, so a missing value takes offset 0 and limit 1000, the search's own cap.
/// </summary>
public static class PaginationDataBinder
{
    public const int DefaultLimit = 1000;

    public static Pagination GetPagination(HttpRequest request)
    {
        return new Pagination
        {
            Offset = int.TryParse(request.Query["offset"], out var offset) ? offset : 0,
            Limit = int.TryParse(request.Query["limit"], out var limit) ? limit : DefaultLimit
        };
    }
}

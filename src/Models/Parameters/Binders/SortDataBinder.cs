using System;
using Lanvodex.Translation.Core.Business.Services;
using Microsoft.AspNetCore.Http;

namespace Lanvodex.Translation.Core.Models.Parameters.Binders;

/// <summary>
/// Reads "sortBy" and "orderBy" (ASC or DESC, any case) from the query string; null without "sortBy".
/// </summary>
public static class SortDataBinder
{
    public static Sort GetSort(HttpRequest request)
    {
        string sortBy = request.Query["sortBy"];
        if (string.IsNullOrEmpty(sortBy))
        {
            return null;
        }

        return new Sort
        {
            SortBy = sortBy,
            OrderBy = Enum.TryParse<OrderDirection>(request.Query["orderBy"], true, out var orderBy) ? orderBy : OrderDirection.ASC
        };
    }
}

/*
 * Tests the query-string binders and the page sort provider. The binders read offset, limit,
 * sortBy, orderBy, name and status from a request; an empty query gives default pagination and no
 * sort or filter. The sort provider is checked in both directions on three unordered names.
 */
using Lanvodex.Translation.Core.Business.Services;
using Lanvodex.Translation.Core.Business.Services.Page;
using Lanvodex.Translation.Core.Models;
using Lanvodex.Translation.Core.Models.Parameters;
using Lanvodex.Translation.Core.Models.Parameters.Binders;
using Microsoft.AspNetCore.Http;

namespace Lanvodex.Translation.Core.Tests;

public class QueryBinderTests
{
    /// <summary>
    /// A DefaultHttpContext gives a real HttpRequest carrying only the given query string, with no
    /// server involved.
    /// </summary>
    private static HttpRequest Request(string query) => new DefaultHttpContext { Request = { QueryString = new QueryString(query) } }.Request;

    [Fact]
    public void BindersParseTheQueryString()
    {
        var request = Request("?offset=5&limit=2&sortBy=Name&orderBy=desc&name=Ab&status=checkedOut");
        var pagination = PaginationDataBinder.GetPagination(request);
        var sort = SortDataBinder.GetSort(request)!;
        var filter = FilterDataBinder.GetFilter(request)!;
        Assert.Equal((5, 2), (pagination.Offset, pagination.Limit));
        Assert.Equal(("Name", OrderDirection.DESC), (sort.SortBy, sort.OrderBy));
        // The lowercase-first "checkedOut" still binds to VersionStatus.CheckedOut, so status
        // parsing does not depend on exact case.
        Assert.Equal(("Ab", EPiServer.Core.VersionStatus.CheckedOut), (filter.Name, filter.Status));

        var empty = Request("");
        var defaults = PaginationDataBinder.GetPagination(empty);
        // With no parameters, offset falls back to 0 and limit to the binder's DefaultLimit.
        Assert.Equal((0, PaginationDataBinder.DefaultLimit), (defaults.Offset, defaults.Limit));
        Assert.Null(SortDataBinder.GetSort(empty));
        Assert.Null(FilterDataBinder.GetFilter(empty));
    }

    [Theory]
    [InlineData(OrderDirection.DESC, "C B A")]
    [InlineData(OrderDirection.ASC, "A B C")]
    public void SortProviderOrdersByName(OrderDirection direction, string expected)
    {
        var pages = new[] { "B", "C", "A" }.Select(name => new PageModel { Name = name });
        // Lowercase "name" selects the Name property. Input B C A comes out as A B C for ASC and C
        // B A for DESC.
        var sorted = new PageSortProvider().SortBy(pages, new Sort { SortBy = "name", OrderBy = direction });
        Assert.Equal(expected, string.Join(" ", sorted.Select(page => page.Name)));
    }
}

// Stand-in for the site's page rendering: answers GET on a content URL from the URL resolver with plain HTML of that content in that language.
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Unicode;
using EPiServer.Core;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;

namespace EPiServer.StandIn
{
    public static class PageRendererEndpointRouteBuilderExtensions
    {
        private static readonly HtmlEncoder Encoder = HtmlEncoder.Create(UnicodeRanges.All);

        /// <summary>A fallback route (lowest priority): any other endpoint wins. Unknown URLs answer 404.</summary>
        public static IEndpointRouteBuilder MapPageRendererStandIn(this IEndpointRouteBuilder endpoints)
        {
            endpoints.MapFallback("{**path}", async context =>
            {
                var content = HttpMethods.IsGet(context.Request.Method) || HttpMethods.IsHead(context.Request.Method)
                    ? context.RequestServices.GetRequiredService<UrlResolver>().Route(context.Request.Path.Value ?? "/")
                    : null;
                if (content == null)
                {
                    context.Response.StatusCode = StatusCodes.Status404NotFound;
                    return;
                }
                context.Response.ContentType = "text/html; charset=utf-8";
                await context.Response.WriteAsync(Render(content));
            });
            return endpoints;
        }

        private static string Render(IContent content)
        {
            var language = (content as ILocale)?.Language?.Name;
            var html = new StringBuilder($"<!DOCTYPE html>\n<html lang=\"{language}\">\n<head><meta charset=\"utf-8\"><title>{Encoder.Encode(content.Name)}</title></head>\n<body>\n");
            html.Append($"<h1 data-content-id=\"{content.ContentLink}\">{Encoder.Encode(content.Name)}</h1>\n");
            foreach (var property in content.Property.Where(p => p.Value is string or XhtmlString && !string.IsNullOrWhiteSpace(p.ToString())))
                html.Append($"<div data-property=\"{property.Name}\">{(property.Value is XhtmlString xhtml ? xhtml.ToHtmlString() : Encoder.Encode(property.ToString()))}</div>\n");
            return html.Append("</body>\n</html>\n").ToString();
        }
    }
}

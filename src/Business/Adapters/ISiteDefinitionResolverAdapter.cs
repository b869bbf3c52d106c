/*
 * Resolves a site definition either for a content item, with wildcard and empty fallbacks, or for
 * an incoming HTTP request.
 */
using EPiServer.Core;
using EPiServer.Web;
using Microsoft.AspNetCore.Http;

namespace Lanvodex.Translation.Core.Business.Adapters;

public interface ISiteDefinitionResolverAdapter
{
    SiteDefinition GetByContent(ContentReference contentLink, bool fallbackToWildcard, bool fallbackToEmpty);
    SiteDefinition Get(HttpRequest request);
}

/*
 * Resolves site definitions through the platform resolver, either by content or by the request's
 * host.
 */
using EPiServer.Core;
using EPiServer.Web;
using Microsoft.AspNetCore.Http;

namespace Lanvodex.Translation.Core.Business.Adapters.impl;

internal class SiteDefinitionResolverAdapter(ISiteDefinitionResolver siteDefinitionResolver)
    : ISiteDefinitionResolverAdapter
{
    public SiteDefinition GetByContent(ContentReference contentLink, bool fallbackToWildcard, bool fallbackToEmpty)
    {
        return siteDefinitionResolver.GetByContent(contentLink, fallbackToWildcard, fallbackToEmpty);
    }

    public SiteDefinition Get(HttpRequest request)
    {
        // Only the host name is used, without the port. Passing true lets the resolver fall back
        // to a wildcard site when no host matches.
        return siteDefinitionResolver.GetByHostname(request.Host.Host, true);
    }
}

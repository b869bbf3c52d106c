/*
 * Passes access-level queries straight to the wrapped content item and adds no logic of its own.
 */
using EPiServer;
using EPiServer.Core;
using EPiServer.Security;

namespace Lanvodex.Translation.Core.Business.Adapters.impl;

public class ContentAdapter(IContent content) : IContentAdapter
{
    public bool QueryDistinctAccess(AccessLevel requestedLevel)
    {
        return content.QueryDistinctAccess(requestedLevel);
    }
}

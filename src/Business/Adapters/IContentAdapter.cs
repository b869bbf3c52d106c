/*
 * Checks one content item for a requested access level.
 */
using EPiServer.Security;

namespace Lanvodex.Translation.Core.Business.Adapters;

public interface IContentAdapter
{
    bool QueryDistinctAccess(AccessLevel requestedLevel);
}

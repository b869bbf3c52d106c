// Stand-in for EPiServer.Security: access levels and the access query (the stand-in keeps no access lists, so everyone has full access).
using EPiServer.Core;

namespace EPiServer.Security
{
    public enum AccessLevel { NoAccess }

    public static class ContentSecurityExtensions
    {
        public static bool QueryDistinctAccess(this IContent content, AccessLevel access) => content != null;
    }
}

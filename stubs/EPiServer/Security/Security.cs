// Stand-in for EPiServer.Security: access levels and the access query (the stand-in keeps no access lists, so everyone has full access).
using EPiServer.Core;

namespace EPiServer.Security
{
    [Flags]
    public enum AccessLevel { NoAccess = 0, Read = 1, Create = 2, Edit = 4, Delete = 8, Publish = 16, Administer = 32, FullAccess = 63 }

    public static class ContentSecurityExtensions
    {
        /// <summary>The access every user has to every content item in the stand-in.</summary>
        public static AccessLevel EffectiveAccess { get; set; } = AccessLevel.FullAccess;

        public static bool QueryDistinctAccess(this IContent content, AccessLevel access) => content != null && (EffectiveAccess & access) == access;
    }
}

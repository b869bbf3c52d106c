// Stand-in for EPiServer.Web sites: SiteDefinition, HostDefinition, the site repository/resolver interfaces, ContextMode and IUrlSegmentGenerator.
using System.Globalization;
using EPiServer.Core;

namespace EPiServer.Web
{
    public enum ContextMode { Default, Preview }

    public enum HostDefinitionType { Undefined, Primary, Edit }

    public class HostDefinition
    {
        public const string WildcardHostName = "*";

        public string Name { get; set; }
        public HostDefinitionType Type { get; set; }
        /// <summary>The language the host serves; null for all languages.</summary>
        public CultureInfo Language { get; set; }
        /// <summary>The host's absolute URL (scheme from the site URL); null for the wildcard host.</summary>
        public Uri Url { get; set; }
    }

    public class SiteDefinition
    {
        /// <summary>The site of the current request; the stand-in sets it to the first site of the content file.</summary>
        public static SiteDefinition Current { get; set; }

        public Guid Id { get; set; }
        public string Name { get; set; }
        public Uri SiteUrl { get; set; }
        public ContentReference RootPage { get; set; } = ContentReference.EmptyReference;
        public ContentReference StartPage { get; set; } = ContentReference.EmptyReference;
        public ContentReference WasteBasket { get; set; } = ContentReference.EmptyReference;
        public ContentReference SiteAssetsRoot { get; set; } = ContentReference.EmptyReference;
        public ContentReference GlobalAssetsRoot { get; set; } = ContentReference.EmptyReference;
        public ContentReference ContentAssetsRoot { get; set; } = ContentReference.EmptyReference;
        public IList<HostDefinition> Hosts { get; set; } = new List<HostDefinition>();

        /// <summary>The hosts for a language (hosts without a language serve all), with or without the wildcard host.</summary>
        public IEnumerable<HostDefinition> GetHosts(CultureInfo language, bool includeWildcard) => Hosts.Where(h =>
            (h.Language == null || language == null || string.Equals(h.Language.Name, language.Name, StringComparison.OrdinalIgnoreCase))
            && (includeWildcard || h.Name != HostDefinition.WildcardHostName));
    }

    public interface ISiteDefinitionRepository
    {
        SiteDefinition Get(Guid id);
        IEnumerable<SiteDefinition> List();
    }

    public interface ISiteDefinitionResolver
    {
        SiteDefinition GetByContent(ContentReference contentLink, bool fallbackToWildcard, bool fallbackToEmpty);
        SiteDefinition GetByHostname(string hostName, bool fallbackToWildcard);
    }

    public interface IUrlSegmentGenerator { string Create(string proposedSegment); }
}

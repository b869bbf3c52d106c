// Stand-in for CMS routing: URLs built from URL segments per language (IUrlResolver), URL segment creation, and the reverse lookup the page renderer uses.
using System.Globalization;
using System.Text;
using EPiServer.Core;
using EPiServer.Web;
using EPiServer.Web.Routing;

namespace EPiServer.StandIn
{
    public class UrlSegmentGenerator : IUrlSegmentGenerator
    {
        public string Create(string proposedSegment) => Slug(proposedSegment);

        /// <summary>Lower-case letters and digits without accents, other runs of characters turned into single dashes.</summary>
        public static string Slug(string text)
        {
            var slug = new StringBuilder();
            foreach (var c in (text ?? string.Empty).Normalize(NormalizationForm.FormD).ToLowerInvariant())
                if (CharUnicodeInfo.GetUnicodeCategory(c) == UnicodeCategory.NonSpacingMark)
                    continue;
                else if (char.IsAsciiLetterOrDigit(c) || c == '.' || c == '_')
                    slug.Append(c);
                else if (slug.Length > 0 && slug[^1] != '-')
                    slug.Append('-');
            return slug.ToString().Trim('-');
        }
    }

    /// <summary>
    /// Public URLs are "/{language}/{segments}" below a routing root: a site's start page (pages, ending in "/"), or the global, site
    /// and content asset roots and the catalog root ("globalassets", "siteassets", "contentassets", "catalog"). Blocks, folders and
    /// custom content have no public URL. Every content item has a preview URL "/preview/{language}/{reference}".
    /// </summary>
    public class UrlResolver(ContentStore store) : IUrlResolver
    {
        private static readonly string[] Routable = { "Page", "Media", "CatalogNode", "CatalogEntry" };

        public string GetUrl(ContentReference contentLink, string language, UrlResolverArguments args)
        {
            lock (store.Sync)
            {
                var item = store.Find(contentLink);
                if (item == null)
                    return null;
                var culture = string.IsNullOrWhiteSpace(language) ? item.Master : CultureInfo.GetCultureInfo(language);
                if (item.Localizable && !ContentStore.Branch(item, culture).Any())
                    return null;
                if (culture.Name.Length == 0)
                    culture = store.DefaultMaster;
                if (args?.ContextMode == ContextMode.Preview)
                    return $"/preview/{culture.Name}/{contentLink}";
                if (!Routable.Contains(item.Type.Base))
                    return null;
                var segments = new List<string>();
                for (var current = item; ; current = store.Find(new ContentReference(current.ParentId)))
                {
                    if (current == null)
                        return null;
                    var prefix = RoutePrefix(current.Id);
                    if (prefix != null)
                    {
                        if (prefix.Length > 0)
                            segments.Add(prefix);
                        break;
                    }
                    segments.Add(Uri.EscapeDataString(Segment(current, culture)));
                }
                segments.Reverse();
                return $"/{culture.Name}/{string.Join("/", segments)}{(item.Type.Base == "Page" && segments.Count > 0 ? "/" : "")}";
            }
        }

        /// <summary>The content item and version a URL shows: a preview URL's version (its common draft when unversioned), or the published version.</summary>
        public IContent Route(string path)
        {
            var parts = path.Trim('/').Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
            lock (store.Sync)
            {
                if (parts.Length == 3 && parts[0] == "preview" && ContentReference.TryParse(parts[2], out var link) && Culture(parts[1]) is { } previewCulture)
                {
                    var item = store.Find(link);
                    var version = item == null ? null : link.WorkID > 0
                        ? item.Versions.FirstOrDefault(v => v.WorkId == link.WorkID)
                        : ContentStore.Draft(item, store.BranchLanguage(item, previewCulture));
                    return version == null ? null : (IContent)store.Materialize(item, version, link.WorkID > 0);
                }
                var culture = parts.Length > 0 ? Culture(parts[0]) : null;
                if (culture == null)
                    return null;
                var roots = store.Sites.Select(s => s.StartPage.ID).ToList();
                var rest = parts.Skip(1).ToList();
                if (rest.Count > 0 && RootOf(rest[0]) is { } assetRoot)
                {
                    roots = new List<int> { assetRoot };
                    rest.RemoveAt(0);
                }
                foreach (var root in roots)
                {
                    var current = store.Find(new ContentReference(root));
                    foreach (var segment in rest)
                        current = current == null ? null : store.Items.Values.Where(i => i.ParentId == current.Id)
                            .FirstOrDefault(i => string.Equals(Segment(i, culture), segment, StringComparison.OrdinalIgnoreCase));
                    var published = current == null ? null : ContentStore.Branch(current, store.BranchLanguage(current, culture))
                        .FirstOrDefault(v => v.Status == VersionStatus.Published);
                    if (published != null && Routable.Contains(current.Type.Base))
                        return (IContent)store.Materialize(current, published, false);
                }
                return null;
            }
        }

        private CultureInfo Culture(string name) => store.Languages.FirstOrDefault(l => l.Enabled && string.Equals(l.LanguageID, name, StringComparison.OrdinalIgnoreCase))?.Culture;

        private string Segment(ContentStore.Item item, CultureInfo culture) =>
            (ContentStore.Primary(item, store.BranchLanguage(item, culture)) ?? ContentStore.Primary(item, store.BranchLanguage(item, item.Master)))?.Segment ?? string.Empty;

        private IEnumerable<(string Prefix, ContentReference Root)> RoutingRoots() => store.Sites.Select(s => ("", s.StartPage))
            .Append(("globalassets", store.GetRoot("globalAssets"))).Append(("contentassets", store.GetRoot("contentAssets"))).Append(("catalog", store.GetRoot("catalogRoot")))
            .Concat(store.Sites.Select(s => ("siteassets", s.SiteAssetsRoot)))
            .Where(r => !ContentReference.IsNullOrEmpty(r.Item2));

        private string RoutePrefix(int id) => RoutingRoots().Where(r => r.Root.ID == id).Select(r => r.Prefix).FirstOrDefault();

        private int? RootOf(string prefix) => RoutingRoots().Where(r => r.Prefix.Length > 0 && r.Prefix == prefix.ToLowerInvariant()).Select(r => (int?)r.Root.ID).FirstOrDefault();
    }
}

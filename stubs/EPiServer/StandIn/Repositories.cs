// Stand-in for the CMS repositories over the content store: content, versions, content types, languages, sites, soft links and URI support.
using System.Globalization;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.DataAccess;
using EPiServer.Security;
using EPiServer.Web;

namespace EPiServer.StandIn
{
    public class ContentRepository(ContentStore store) : IContentRepository
    {
        public T Get<T>(ContentReference contentLink) where T : IContentData => store.Load<T>(contentLink, null);

        /// <summary>Loads the branch in the language, or the master branch when the content does not exist in it.</summary>
        public T Get<T>(ContentReference contentLink, CultureInfo language) where T : IContentData =>
            store.Load<T>(contentLink, language == null ? null : LanguageLoaderOption.FallbackWithMaster(language));

        public T Get<T>(ContentReference contentLink, LoaderOptions settings) where T : IContentData =>
            store.Load<T>(contentLink, settings?.Language);

        public IEnumerable<T> GetChildren<T>(ContentReference contentLink, LoaderOptions settings) where T : IContentData =>
            store.Children<T>(contentLink, settings?.Language);

        public IEnumerable<T> GetChildren<T>(ContentReference contentLink, LoaderOptions settings, int startIndex, int maxRows) where T : IContentData =>
            GetChildren<T>(contentLink, settings).Skip(startIndex).Take(maxRows).ToList();

        /// <summary>No access check is made: the stand-in keeps no access lists.</summary>
        public ContentReference Save(IContent content, SaveAction action, AccessLevel access) => store.Save(content, action);

        public T CreateLanguageBranch<T>(ContentReference contentLink, ILanguageSelector languageSelector) where T : IContentData
        {
            var content = store.CreateLanguageBranch(contentLink, languageSelector?.LanguageBranch);
            return content is T typed ? typed : throw new TypeMismatchException(contentLink, typeof(T), content.GetType());
        }
    }

    public class ContentVersionRepository(ContentStore store) : IContentVersionRepository
    {
        public IEnumerable<ContentVersion> List(ContentReference contentLink) => List(contentLink, null);

        public IEnumerable<ContentVersion> List(ContentReference contentLink, string languageBranch)
        {
            lock (store.Sync)
            {
                var item = store.Find(contentLink);
                return item == null ? Enumerable.Empty<ContentVersion>() : item.Versions
                    .Where(v => string.IsNullOrEmpty(languageBranch) || string.Equals(v.Language.Name, languageBranch, StringComparison.OrdinalIgnoreCase))
                    .OrderBy(v => v.Saved).Select(v => store.ToContentVersion(item, v)).ToList();
            }
        }

        /// <summary>The branch's common draft (the master branch's when no language is given), or null.</summary>
        public ContentVersion LoadCommonDraft(ContentReference contentLink, string languageBranch)
        {
            lock (store.Sync)
            {
                var item = store.Find(contentLink);
                if (item == null)
                    return null;
                var language = store.BranchLanguage(item, string.IsNullOrWhiteSpace(languageBranch) ? item.Master : CultureInfo.GetCultureInfo(languageBranch));
                var draft = ContentStore.Branch(item, language).FirstOrDefault(v => v.IsCommonDraft);
                return draft == null ? null : store.ToContentVersion(item, draft);
            }
        }

        public void SetCommonDraft(ContentReference contentLink)
        {
            lock (store.Sync)
            {
                var (item, version) = store.Resolve(contentLink, null);
                ContentStore.SetCommonDraft(item, version);
            }
        }
    }

    public class ContentTypeRepository(ContentStore store) : IContentTypeRepository
    {
        public IEnumerable<ContentType> List() => store.ContentTypes.ToList();
        public ContentType Load(int id) => store.ContentTypes.FirstOrDefault(t => t.ID == id);
        public ContentType Load(Guid guid) => store.ContentTypes.FirstOrDefault(t => t.GUID == guid);
    }

    public class LanguageBranchRepository(ContentStore store) : ILanguageBranchRepository
    {
        public IList<LanguageBranch> ListEnabled() => store.Languages.Where(l => l.Enabled).ToList();
        public LanguageBranch Load(string languageId) => store.Languages.FirstOrDefault(l => string.Equals(l.LanguageID, languageId, StringComparison.OrdinalIgnoreCase));
        public LanguageBranch LoadFirstEnabledBranch() => store.Languages.FirstOrDefault(l => l.Enabled);
    }

    public class SiteDefinitionRepository(ContentStore store) : ISiteDefinitionRepository, ISiteDefinitionResolver
    {
        public SiteDefinition Get(Guid id) => store.Sites.FirstOrDefault(s => s.Id == id);
        public IEnumerable<SiteDefinition> List() => store.Sites.ToList();

        /// <summary>The site whose start page or site assets contain the content; else the wildcard site; else the current site.</summary>
        public SiteDefinition GetByContent(ContentReference contentLink, bool fallbackToWildcard, bool fallbackToEmpty)
        {
            lock (store.Sync)
            {
                var item = store.Find(contentLink);
                var site = item == null ? null : store.Sites.FirstOrDefault(s => new[] { s.StartPage, s.SiteAssetsRoot }
                    .Any(r => !ContentReference.IsNullOrEmpty(r) && (r.ID == item.Id || store.IsUnder(item, r.ID))));
                return site ?? (fallbackToWildcard ? Wildcard() : null) ?? (fallbackToEmpty ? SiteDefinition.Current ?? new SiteDefinition() : null);
            }
        }

        public SiteDefinition GetByHostname(string hostName, bool fallbackToWildcard) =>
            store.Sites.FirstOrDefault(s => s.Hosts.Any(h => h.Url != null && string.Equals(h.Url.Host, hostName, StringComparison.OrdinalIgnoreCase)))
            ?? (fallbackToWildcard ? Wildcard() : null);

        private SiteDefinition Wildcard() => store.Sites.FirstOrDefault(s => s.Hosts.Any(h => h.Name == HostDefinition.WildcardHostName));
    }

    public class UriSupport : IUriSupport
    {
        /// <summary>The path made absolute against the current site's URL.</summary>
        public string AbsoluteUrlBySettings(string url) => Uri.TryCreate(url, UriKind.Absolute, out var absolute) && absolute.Scheme.StartsWith("http")
            ? absolute.AbsoluteUri
            : new Uri(SiteDefinition.Current?.SiteUrl ?? throw new InvalidOperationException("No site is defined"), url).AbsoluteUri;
    }

    public class ContentSoftLinkRepository(ContentStore store) : IContentSoftLinkRepository
    {
        /// <summary>Links computed from the reference-valued properties (references, reference lists, content areas) of each branch's primary version.</summary>
        public IList<SoftLink> Load(ContentReference contentLink, bool reversed)
        {
            lock (store.Sync)
            {
                var links = from item in store.Items.Values
                            from language in store.ExistingLanguages(item)
                            from value in ContentStore.Primary(item, language).Values.Values
                            from target in References(value)
                            where reversed ? target.ID == contentLink.ID : item.Id == contentLink.ID
                            select (Owner: item.Id, Target: target.ToReferenceWithoutVersion());
                // Each soft link gets only its owner and link type, so ReferencedContentLink stays
                // unset, unlike the CMS, whose soft links also name the content they point to.
                return links.Distinct().Select(l => new SoftLink
                {
                    OwnerContentLink = new ContentReference(l.Owner),
                    SoftLinkType = typeof(MediaData).IsAssignableFrom(store.Find(l.Target)?.Type.ModelType) ? ReferenceType.ImageReference : ReferenceType.PageLinkReference
                }).ToList();
            }
        }

        private static IEnumerable<ContentReference> References(object value) => (value switch
        {
            ContentReference reference => new[] { reference },
            ContentArea area => area.Items.Select(i => i.ContentLink),
            IEnumerable<ContentReference> list => list,
            _ => Enumerable.Empty<ContentReference>()
        }).Where(r => !ContentReference.IsNullOrEmpty(r));
    }
}

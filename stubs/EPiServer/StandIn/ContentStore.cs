// Stand-in for the CMS database: the in-memory store of content items, their language branches and versions, content types, languages, sites and projects.
using System.Globalization;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.DataAccess;
using EPiServer.Web;

namespace EPiServer.StandIn
{
    public sealed partial class ContentStore
    {
        internal sealed class Item
        {
            public int Id, ParentId, OwnerId, SortIndex;
            public ContentType Type;
            public CultureInfo Master;
            public readonly List<Version> Versions = new();
            public bool Localizable => typeof(ILocalizable).IsAssignableFrom(Type.ModelType);
        }

        internal sealed class Version
        {
            public int WorkId, MasterVersionId;
            public CultureInfo Language;
            public VersionStatus Status;
            public string Name, Segment;
            public DateTime Saved;
            public DateTime? StartPublish, StopPublish;
            public bool IsCommonDraft;
            public Dictionary<string, object> Values = new(StringComparer.OrdinalIgnoreCase);
        }

        internal readonly object Sync = new();
        internal readonly Dictionary<int, Item> Items = new();
        internal readonly List<LanguageBranch> Languages = new();
        internal readonly List<ContentType> ContentTypes = new();
        internal readonly List<SiteDefinition> Sites = new();
        internal readonly Dictionary<string, ContentReference> Roots = new(StringComparer.OrdinalIgnoreCase);
        internal readonly List<ContentReference> CustomRoots = new();
        internal readonly List<Project> Projects = new();
        internal readonly List<ProjectItem> ProjectItems = new();
        internal CultureInfo DefaultMaster = CultureInfo.InvariantCulture;
        private int lastWorkId;
        private DateTime lastSaved;

        /// <summary>A root named in the content file (rootPage, wasteBasket, globalAssets, contentAssets, catalogRoot...), or null.</summary>
        public ContentReference GetRoot(string name) => Roots.TryGetValue(name, out var root) ? root : null;

        internal IEnumerable<ContentReference> ContentRoots() =>
            Roots.Where(r => !r.Key.Equals("catalogRoot", StringComparison.OrdinalIgnoreCase)).Select(r => r.Value).Concat(CustomRoots).ToList();

        internal static bool Same(CultureInfo a, CultureInfo b) => string.Equals(a?.Name, b?.Name, StringComparison.OrdinalIgnoreCase);

        internal Item Find(ContentReference link) => link != null && Items.TryGetValue(link.ID, out var item) ? item : null;

        internal CultureInfo BranchLanguage(Item item, CultureInfo language) => item.Localizable ? language ?? item.Master : CultureInfo.InvariantCulture;

        internal static IEnumerable<Version> Branch(Item item, CultureInfo language) => item.Versions.Where(v => Same(v.Language, language));

        /// <summary>The version an unversioned reference loads: the published one, else the common draft, else the latest.</summary>
        internal static Version Primary(Item item, CultureInfo language)
        {
            var branch = Branch(item, language).ToList();
            return branch.FirstOrDefault(v => v.Status == VersionStatus.Published) ?? branch.FirstOrDefault(v => v.IsCommonDraft)
                ?? branch.OrderBy(v => v.Saved).LastOrDefault();
        }

        /// <summary>The version being edited: the common draft, else the primary version.</summary>
        internal static Version Draft(Item item, CultureInfo language) => Branch(item, language).FirstOrDefault(v => v.IsCommonDraft) ?? Primary(item, language);

        internal IEnumerable<CultureInfo> ExistingLanguages(Item item) => item.Versions.Select(v => v.Language)
            .DistinctBy(l => l.Name).OrderBy(l => Languages.FindIndex(b => Same(b.Culture, l))).ToList();

        internal bool IsUnder(Item item, int ancestorId)
        {
            for (var seen = 0; item != null && item.ParentId != 0 && seen < Items.Count; seen++)
            {
                if (item.ParentId == ancestorId)
                    return true;
                Items.TryGetValue(item.ParentId, out item);
            }
            return false;
        }

        internal DateTime Now()
        {
            var now = DateTime.Now;
            lastSaved = now > lastSaved ? now : lastSaved.AddMilliseconds(1);
            return lastSaved;
        }

        /// <summary>Finds the item and version for a reference: a WorkID loads that exact version, otherwise the language option picks the branch.</summary>
        internal (Item, Version) Resolve(ContentReference link, LanguageLoaderOption option)
        {
            var item = Find(link) ?? throw new ContentNotFoundException(link);
            PublishDue(item);
            if (link.WorkID > 0)
                return (item, item.Versions.FirstOrDefault(v => v.WorkId == link.WorkID) ?? throw new ContentNotFoundException(link));
            var language = option?.Language ?? item.Master;
            var version = Primary(item, BranchLanguage(item, language)) ?? (option?.FallbackToMaster == true ? Primary(item, BranchLanguage(item, item.Master)) : null);
            return version == null ? throw new ContentNotFoundException(link, language) : (item, version);
        }

        internal T Load<T>(ContentReference link, LanguageLoaderOption option) where T : IContentData
        {
            lock (Sync)
            {
                var (item, version) = Resolve(link, option);
                var content = Materialize(item, version, link.WorkID > 0);
                content.MakeReadOnly();
                return content is T typed ? typed : throw new TypeMismatchException(link, typeof(T), content.GetType());
            }
        }

        /// <summary>The children of a content item in the option's language: with a specific language only those that exist in it.</summary>
        internal List<T> Children<T>(ContentReference parent, LanguageLoaderOption option) where T : IContentData
        {
            var result = new List<T>();
            lock (Sync)
                foreach (var item in Items.Values.Where(i => parent != null && i.ParentId == parent.ID).OrderBy(i => i.SortIndex))
                {
                    PublishDue(item);
                    var version = Primary(item, BranchLanguage(item, option?.Language ?? item.Master));
                    if (version == null)
                        continue;
                    var content = Materialize(item, version, false);
                    content.MakeReadOnly();
                    if (content is T typed)
                        result.Add(typed);
                }
            return result;
        }

        internal static ContentData NewInstance(ContentType type)
        {
            var content = (ContentData)Activator.CreateInstance(type.ModelType);
            foreach (var definition in type.PropertyDefinitions.Where(d => content.Property.Get(d.Name) == null))
            {
                var property = (PropertyData)Activator.CreateInstance(definition.Type.DefinitionType);
                property.Name = definition.Name;
                property.IsLanguageSpecific = definition.LanguageSpecific;
                property.IsReadOnly = definition.IsReadOnly;
                content.Property.Add(property);
            }
            return content;
        }

        /// <summary>A new writable instance of a stored version; language-neutral values come from the master branch.</summary>
        internal ContentData Materialize(Item item, Version version, bool versioned)
        {
            var content = NewInstance(item.Type);
            var master = item.Localizable && !Same(version.Language, item.Master) ? Primary(item, item.Master) ?? version : version;
            foreach (var property in content.Property)
                if ((property.IsLanguageSpecific ? version : master).Values.TryGetValue(property.Name, out var value))
                    property.Value = property.CopyValue(value);
            switch (content)
            {
                case PageData page:
                    page.URLSegment = version.Segment;
                    page.PageTypeName = item.Type.Name;
                    break;
                case MediaData media:
                    media.RouteSegment = version.Segment;
                    break;
            }
            content.Name = version.Name;
            content.ContentLink = versioned ? new ContentReference(item.Id, version.WorkId) : new ContentReference(item.Id);
            content.ParentLink = item.ParentId == 0 ? ContentReference.EmptyReference : new ContentReference(item.ParentId);
            content.ContentTypeID = item.Type.ID;
            content.Language = version.Language;
            content.ExistingLanguages = ExistingLanguages(item);
            content.Status = version.Status;
            content.StartPublish = version.StartPublish;
            content.StopPublish = version.StopPublish;
            content.IsPendingPublish = !Branch(item, version.Language).Any(v => v.Status is VersionStatus.Published or VersionStatus.PreviouslyPublished);
            content.Saved = version.Saved;
            content.LoadedWorkId = version.WorkId;
            return content;
        }

        /// <summary>A new, writable, unsaved branch of the content in another language, starting from the master (or the given version).</summary>
        internal ContentData CreateLanguageBranch(ContentReference link, string language)
        {
            lock (Sync)
            {
                var item = Find(link) ?? throw new ContentNotFoundException(link);
                var source = (link.WorkID > 0 ? item.Versions.FirstOrDefault(v => v.WorkId == link.WorkID) : null)
                    ?? Primary(item, BranchLanguage(item, item.Master)) ?? throw new ContentNotFoundException(link);
                var content = Materialize(item, source, false);
                content.Language = BranchLanguage(item, string.IsNullOrWhiteSpace(language) ? item.Master : CultureInfo.GetCultureInfo(language.Trim()));
                content.Status = VersionStatus.NotCreated;
                content.IsPendingPublish = true;
                content.StartPublish = null;
                content.LoadedWorkId = 0;
                return content;
            }
        }

        /// <summary>
        /// Saves content as a version of its language branch and returns the versioned reference. Patch updates a published version
        /// in place; ForceNewVersion always makes a new version; otherwise a draft is overwritten (ForceCurrentVersion overwrites any).
        /// </summary>
        internal ContentReference Save(IContent content, SaveAction action)
        {
            // Unlike the CMS save, this stub runs no property validation and raises no saving or
            // saved content events before it stores the version.
            lock (Sync)
            {
                var data = (ContentData)content;
                var item = Find(content.ContentLink) ?? throw new ContentNotFoundException(content.ContentLink);
                var language = BranchLanguage(item, (content as ILocale)?.Language);
                var current = Branch(item, language).FirstOrDefault(v => v.WorkId == data.LoadedWorkId);
                var patch = action.HasFlag(SaveAction.Patch) && current?.Status == VersionStatus.Published;
                var inPlace = current != null && (patch || !action.HasFlag(SaveAction.ForceNewVersion)
                    && (action.HasFlag(SaveAction.ForceCurrentVersion) || current.Status is not (VersionStatus.Published or VersionStatus.PreviouslyPublished)));
                var version = current;
                if (!inPlace)
                {
                    var basis = current ?? Primary(item, language);
                    version = new Version { WorkId = ++lastWorkId, Language = language, Segment = basis?.Segment };
                    if (basis != null)
                        version.Values = new Dictionary<string, object>(basis.Values, StringComparer.OrdinalIgnoreCase);
                    item.Versions.Add(version);
                }
                var isMaster = Same(language, BranchLanguage(item, item.Master));
                foreach (var property in content.Property.Where(p => p.IsLanguageSpecific || isMaster))
                    version.Values[property.Name] = property.CopyValue(property.Value);
                version.Name = content.Name;
                var segment = content switch { PageData page => page.URLSegment, MediaData media => media.RouteSegment, _ => null };
                version.Segment = string.IsNullOrWhiteSpace(segment) ? version.Segment ?? UrlSegmentGenerator.Slug(content.Name) : segment;
                if (content is IVersionable versionable)
                {
                    version.StartPublish = versionable.StartPublish;
                    version.StopPublish = versionable.StopPublish;
                }
                version.Saved = Now();
                if (!patch)
                    version.Status = StatusAfter(action & SaveAction.ActionMask);
                if (version.Status == VersionStatus.Published)
                    Published(item, version);
                version.MasterVersionId = isMaster ? version.WorkId : Primary(item, item.Master)?.WorkId ?? 0;
                if (!action.HasFlag(SaveAction.SkipSetCommonDraft))
                    SetCommonDraft(item, version);
                return new ContentReference(item.Id, version.WorkId);
            }
        }

        /// <summary>Publishes the scheduled versions whose publish time has come, as the CMS's scheduled publishing does.</summary>
        private static void PublishDue(Item item)
        {
            // A due version is published only when its item is resolved or listed as a child, so
            // it stays DelayedPublish until then, whereas the CMS publishes it from a scheduled
            // job.
            foreach (var version in item.Versions.Where(v => v.Status == VersionStatus.DelayedPublish && v.StartPublish <= DateTime.Now).ToList())
            {
                version.Status = VersionStatus.Published;
                Published(item, version);
            }
        }

        private static VersionStatus StatusAfter(SaveAction action) => action switch
        {
            SaveAction.CheckIn => VersionStatus.CheckedIn,
            SaveAction.Publish => VersionStatus.Published,
            SaveAction.Schedule => VersionStatus.DelayedPublish,
            SaveAction.RequestApproval => VersionStatus.AwaitingApproval,
            _ => VersionStatus.CheckedOut
        };

        /// <summary>Makes the version the published one of its branch; the one published before becomes PreviouslyPublished.</summary>
        internal static void Published(Item item, Version version)
        {
            version.StartPublish ??= version.Saved;
            foreach (var other in Branch(item, version.Language).Where(v => v != version && v.Status == VersionStatus.Published))
                other.Status = VersionStatus.PreviouslyPublished;
        }

        internal static void SetCommonDraft(Item item, Version version)
        {
            foreach (var other in Branch(item, version.Language))
                other.IsCommonDraft = other == version;
        }

        internal ContentVersion ToContentVersion(Item item, Version v) => new(new ContentReference(item.Id, v.WorkId), v.Status, v.Saved,
            v.Language.Name, Same(v.Language, BranchLanguage(item, item.Master)), v.IsCommonDraft, v.MasterVersionId);

        internal ContentAssetFolder GetAssetFolder(ContentReference link)
        {
            lock (Sync)
            {
                var owner = Find(link) ?? throw new ContentNotFoundException(link);
                var folder = Items.Values.FirstOrDefault(i => i.OwnerId == owner.Id && typeof(ContentAssetFolder).IsAssignableFrom(i.Type.ModelType));
                return folder == null ? null : Load<ContentAssetFolder>(new ContentReference(folder.Id), null);
            }
        }
    }
}

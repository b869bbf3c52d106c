// Stand-in for the CMS database's contents: fills the content store from a plain JSON file (languages, roots, content types, content, sites, projects).
using System.Globalization;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.SpecializedProperties;
using EPiServer.Web;
using Newtonsoft.Json.Linq;

namespace EPiServer.StandIn
{
    public sealed partial class ContentStore
    {
        private static readonly Dictionary<string, Type> PropertyTypes = new(StringComparer.OrdinalIgnoreCase)
        {
            ["String"] = typeof(PropertyString), ["LongString"] = typeof(PropertyLongString), ["XhtmlString"] = typeof(PropertyXhtmlString),
            ["ContentArea"] = typeof(PropertyContentArea), ["Url"] = typeof(PropertyUrl), ["ContentReference"] = typeof(PropertyContentReference),
            ["PageReference"] = typeof(PropertyPageReference), ["ContentReferenceList"] = typeof(PropertyContentReferenceList),
            ["Boolean"] = typeof(PropertyBoolean), ["Number"] = typeof(PropertyNumber), ["FloatNumber"] = typeof(PropertyFloatNumber),
            ["Date"] = typeof(PropertyDate), ["Json"] = typeof(PropertyJson), ["LinkCollection"] = typeof(PropertyLinkCollection)
        };

        private static readonly Dictionary<string, string> ModelTypes = new(StringComparer.OrdinalIgnoreCase)
        {
            ["Page"] = typeof(PageData).FullName, ["Block"] = typeof(SharedBlock).FullName, ["Media"] = typeof(MediaData).FullName,
            ["Folder"] = typeof(ContentFolder).FullName, ["AssetFolder"] = typeof(ContentAssetFolder).FullName, ["Custom"] = typeof(CustomContent).FullName,
            ["CatalogNode"] = "EPiServer.Commerce.Catalog.ContentTypes.NodeContent", ["CatalogEntry"] = "EPiServer.Commerce.Catalog.ContentTypes.EntryContentBase"
        };

        public static ContentStore Load(string path) => FromJson(JObject.Parse(File.ReadAllText(path)));

        public static ContentStore FromJson(JObject json)
        {
            var store = new ContentStore();
            foreach (var language in Array(json["languages"]))
                store.Languages.Add(new LanguageBranch(Culture(language["id"]), (string)language["name"], (bool?)language["enabled"] ?? true));
            store.DefaultMaster = Culture(Array(json["languages"]).FirstOrDefault(l => (bool?)l["master"] == true)?["id"])
                ?? store.Languages.FirstOrDefault()?.Culture ?? CultureInfo.InvariantCulture;
            foreach (var root in (json["roots"] as JObject)?.Properties() ?? Enumerable.Empty<JProperty>())
                if (root.Value is JArray custom)
                    store.CustomRoots.AddRange(custom.Select(id => new ContentReference((int)id)));
                else
                    store.Roots[root.Name] = new ContentReference((int)root.Value);
            foreach (var type in Array(json["contentTypes"]))
                store.ContentTypes.Add(ReadContentType(type));
            foreach (var content in Array(json["content"]))
                store.ReadContent(content);
            foreach (var site in Array(json["sites"]))
                store.Sites.Add(store.ReadSite(site));
            foreach (var project in Array(json["projects"]))
                store.ReadProject(project);
            // This is set once for the whole process, to the first site or to null if the file
            // lists none, whereas the CMS picks the current site for each request from its host.
            SiteDefinition.Current = store.Sites.FirstOrDefault();
            return store;
        }

        private static IEnumerable<JToken> Array(JToken token) => token as JArray ?? Enumerable.Empty<JToken>();

        private static CultureInfo Culture(JToken name) => string.IsNullOrWhiteSpace((string)name) ? null : CultureInfo.GetCultureInfo((string)name);

        private static Guid GuidOf(JToken token, string seed) =>
            token != null ? Guid.Parse((string)token) : new Guid(MD5.HashData(Encoding.UTF8.GetBytes(seed)));

        private static ContentType ReadContentType(JToken json)
        {
            var kind = (string)json["base"] ?? "Page";
            var type = new ContentType { ID = (int)json["id"], Name = (string)json["name"], GroupName = (string)json["group"], Base = kind };
            type.GUID = GuidOf(json["guid"], "contenttype:" + type.Name);
            type.DisplayName = (string)json["displayName"] ?? type.Name;
            var modelType = (string)json["modelType"] ?? (ModelTypes.TryGetValue(kind, out var name) ? name : throw new InvalidDataException($"Content type {type.Name}: unknown base \"{kind}\""));
            type.ModelType = FindType(modelType) ?? throw new InvalidOperationException($"Content type {type.Name}: class {modelType} is not loaded (load its assembly before the CMS stand-in starts)");
            foreach (var property in Array(json["properties"]))
            {
                var typeName = (string)property["type"] ?? "String";
                var definitionType = PropertyTypes.TryGetValue(typeName, out var known) ? known : FindType(typeName);
                if (definitionType == null || !typeof(PropertyData).IsAssignableFrom(definitionType))
                    throw new InvalidDataException($"Content type {type.Name}: \"{typeName}\" is not a property type");
                type.PropertyDefinitions.Add(new PropertyDefinition
                {
                    Name = (string)property["name"],
                    EditCaption = (string)property["caption"] ?? (string)property["name"],
                    HelpText = (string)property["helpText"],
                    Required = (bool?)property["required"] ?? false,
                    LanguageSpecific = (bool?)property["languageSpecific"] ?? false,
                    IsReadOnly = (bool?)property["readOnly"] ?? false,
                    Type = new PropertyDefinitionType
                    {
                        Name = typeName,
                        DataType = ((PropertyData)Activator.CreateInstance(definitionType)).Type,
                        DefinitionType = definitionType
                    }
                });
            }
            return type;
        }

        /// <summary>A loaded class by full name, short name or "Generic&lt;Argument&gt;".</summary>
        internal static Type FindType(string name)
        {
            var open = name.IndexOf('<');
            if (open > 0)
                return FindType(name[..open] + "`1")?.MakeGenericType(FindType(name[(open + 1)..^1]));
            return Type.GetType(name) ?? Type.GetType("System." + name) ?? AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic)
                .SelectMany(ExportedTypes).FirstOrDefault(t => t.FullName == name || t.Name == name);
        }

        internal static IEnumerable<Type> ExportedTypes(Assembly assembly)
        {
            try { return assembly.GetExportedTypes(); }
            catch (Exception e) when (e is ReflectionTypeLoadException or NotSupportedException or FileNotFoundException) { return Type.EmptyTypes; }
        }

        private void ReadContent(JToken json)
        {
            var id = (int)json["id"];
            var item = new Item
            {
                Id = id,
                ParentId = (int?)json["parentId"] ?? 0,
                OwnerId = (int?)json["owner"] ?? 0,
                SortIndex = Items.Count,
                Type = ContentTypes.FirstOrDefault(t => t.ID == (int)json["contentTypeId"]) ?? throw new InvalidDataException($"Content {id}: unknown contentTypeId")
            };
            item.Master = BranchLanguage(item, Culture(json["masterLanguage"]) ?? DefaultMaster);
            var prototype = NewInstance(item.Type);
            var branches = json["languages"] as JObject ?? new JObject { [item.Master.Name] = new JObject { ["name"] = json["name"] } };
            foreach (var branch in branches.Properties())
            {
                var language = BranchLanguage(item, Culture(branch.Name));
                var isMaster = Same(language, item.Master);
                foreach (JToken entry in branch.Value is JArray versions ? (IEnumerable<JToken>)versions : new[] { branch.Value })
                {
                    var version = new Version
                    {
                        WorkId = ++lastWorkId,
                        Language = language,
                        Name = (string)entry["name"],
                        Status = Enum.Parse<VersionStatus>((string)entry["status"] ?? nameof(VersionStatus.Published), true),
                        Saved = (DateTime?)entry["saved"] ?? Now(),
                        StartPublish = (DateTime?)entry["startPublish"],
                        StopPublish = (DateTime?)entry["stopPublish"]
                    };
                    version.Segment = (string)entry["urlSegment"] ?? UrlSegmentGenerator.Slug(version.Name);
                    var values = new JObject();
                    if (isMaster && json["values"] is JObject neutral)
                        values.Merge(neutral);
                    if (entry["values"] is JObject own)
                        values.Merge(own);
                    if (isMaster && json["code"] != null)
                        values["Code"] = json["code"];
                    foreach (var value in values.Properties())
                    {
                        var property = prototype.Property.Get(value.Name)?.CreateWritableClone()
                            ?? throw new InvalidDataException($"Content {id}: its type {item.Type.Name} has no property \"{value.Name}\"");
                        property.Value = value.Value;
                        if (property.IsLanguageSpecific || isMaster)
                            version.Values[property.Name] = property.CopyValue(property.Value);
                    }
                    if (version.Status == VersionStatus.Published)
                        Published(item, version);
                    item.Versions.Add(version);
                    SetCommonDraft(item, version);
                }
            }
            foreach (var version in item.Versions)
                version.MasterVersionId = Same(version.Language, item.Master) ? version.WorkId : Primary(item, item.Master)?.WorkId ?? 0;
            Items.Add(id, item);
        }

        private SiteDefinition ReadSite(JToken json)
        {
            var site = new SiteDefinition
            {
                Id = GuidOf(json["id"], "site:" + (string)json["name"]),
                Name = (string)json["name"],
                SiteUrl = new Uri((string)json["siteUrl"]),
                StartPage = new ContentReference((int)json["startPage"]),
                RootPage = GetRoot("rootPage") ?? ContentReference.EmptyReference,
                WasteBasket = GetRoot("wasteBasket") ?? ContentReference.EmptyReference,
                GlobalAssetsRoot = GetRoot("globalAssets") ?? ContentReference.EmptyReference,
                ContentAssetsRoot = GetRoot("contentAssets") ?? ContentReference.EmptyReference
            };
            site.SiteAssetsRoot = json["siteAssets"] != null ? new ContentReference((int)json["siteAssets"]) : site.GlobalAssetsRoot;
            foreach (var host in Array(json["hosts"]))
            {
                var name = (string)host["name"];
                site.Hosts.Add(new HostDefinition
                {
                    Name = name,
                    Type = Enum.Parse<HostDefinitionType>((string)host["type"] ?? nameof(HostDefinitionType.Undefined), true),
                    Language = Culture(host["language"]),
                    Url = name == HostDefinition.WildcardHostName ? null : new Uri($"{site.SiteUrl.Scheme}://{name}/")
                });
            }
            return site;
        }

        private void ReadProject(JToken json)
        {
            var project = new Project
            {
                ID = (int)json["id"],
                Name = (string)json["name"],
                Status = Enum.Parse<ProjectStatus>((string)json["status"] ?? nameof(ProjectStatus.Active), true),
                Created = (DateTime?)json["created"] ?? Now()
            };
            Projects.Add(project);
            foreach (var entry in Array(json["items"]))
            {
                var link = ContentReference.Parse((string)entry["contentId"]);
                var item = Find(link) ?? throw new InvalidDataException($"Project {project.ID}: unknown content {link}");
                var language = BranchLanguage(item, Culture(entry["language"]));
                if (link.WorkID == 0)
                    link = new ContentReference(link.ID, (Primary(item, language) ?? throw new InvalidDataException($"Project {project.ID}: content {link} has no {language} branch")).WorkId);
                ProjectItems.Add(new ProjectItem(project.ID, link, language, (string)entry["category"] ?? "default") { ID = ProjectItems.Count + 1 });
            }
        }
    }
}

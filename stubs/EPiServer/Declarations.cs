// Stand-in for the EPiServer CMS API (assembly "EPiServer"): declarations still to be given in-memory behaviour.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace EPiServer
{
    public interface IContentLoader
    {
        T Get<T>(EPiServer.Core.ContentReference contentLink) where T : EPiServer.Core.IContentData;
        T Get<T>(EPiServer.Core.ContentReference contentLink, CultureInfo language) where T : EPiServer.Core.IContentData;
        T Get<T>(EPiServer.Core.ContentReference contentLink, EPiServer.Core.LoaderOptions settings) where T : EPiServer.Core.IContentData;
        IEnumerable<T> GetChildren<T>(EPiServer.Core.ContentReference contentLink, EPiServer.Core.LoaderOptions settings) where T : EPiServer.Core.IContentData;
        IEnumerable<T> GetChildren<T>(EPiServer.Core.ContentReference contentLink, EPiServer.Core.LoaderOptions settings, int startIndex, int maxRows) where T : EPiServer.Core.IContentData;
    }
    public interface IContentRepository : IContentLoader
    {
        EPiServer.Core.ContentReference Save(EPiServer.Core.IContent content, EPiServer.DataAccess.SaveAction action, EPiServer.Security.AccessLevel access);
        T CreateLanguageBranch<T>(EPiServer.Core.ContentReference contentLink, EPiServer.Core.ILanguageSelector languageSelector) where T : EPiServer.Core.IContentData;
    }
    public interface IUriSupport { string AbsoluteUrlBySettings(string url); }
    public static class TypeExtensions { public static Type GetOriginalType(this object instance) => throw null; }
}
namespace EPiServer.Core
{
    public interface IContentData { PropertyDataCollection Property { get; } }
    public class PropertyDataCollection : IEnumerable<PropertyData>
    {
        public PropertyData this[string name] => throw null;
        public PropertyData Get(string name) => throw null;
        public IEnumerator<PropertyData> GetEnumerator() => throw null;
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
    public interface IContent : IContentData
    {
        string Name { get; set; }
        ContentReference ContentLink { get; set; }
        ContentReference ParentLink { get; set; }
        int ContentTypeID { get; set; }
    }
    public interface ILocale { CultureInfo Language { get; } }
    public interface ILocalizable : ILocale { IEnumerable<CultureInfo> ExistingLanguages { get; set; } CultureInfo MasterLanguage { get; set; } }
    public interface IVersionable { VersionStatus Status { get; set; } DateTime? StartPublish { get; set; } DateTime? StopPublish { get; set; } bool IsPendingPublish { get; set; } }
    public interface IChangeTrackable { DateTime Saved { get; set; } }
    public enum VersionStatus { NotCreated, Rejected, CheckedOut, CheckedIn, Published, PreviouslyPublished, DelayedPublish, AwaitingApproval }
    public class ContentReference
    {
        public int ID { get; set; }
        public static ContentReference RootPage => throw null;
        public static ContentReference StartPage => throw null;
        public static ContentReference WasteBasket => throw null;
        public static ContentReference GlobalBlockFolder => throw null;
        public static ContentReference Parse(string s) => throw null;
        public static bool TryParse(string s, out ContentReference r) => throw null;
        public static bool IsNullOrEmpty(ContentReference r) => throw null;
        public ContentReference ToReferenceWithoutVersion() => throw null;
        public static bool operator ==(ContentReference a, ContentReference b) => throw null;
        public static bool operator !=(ContentReference a, ContentReference b) => throw null;
        public override bool Equals(object o) => throw null;
        public override int GetHashCode() => throw null;
        public override string ToString() => throw null;
    }
    public abstract class ContentData : IContentData { public PropertyDataCollection Property => throw null; }
    public class PageData : ContentData, IContent, ILocalizable, IVersionable, IChangeTrackable, EPiServer.Data.Entity.IReadOnly<PageData>
    {
        public string Name { get; set; } public ContentReference ContentLink { get; set; } public ContentReference ParentLink { get; set; } public int ContentTypeID { get; set; }
        public CultureInfo Language { get; set; } public IEnumerable<CultureInfo> ExistingLanguages { get; set; } public CultureInfo MasterLanguage { get; set; }
        public VersionStatus Status { get; set; } public DateTime? StartPublish { get; set; } public DateTime? StopPublish { get; set; } public bool IsPendingPublish { get; set; }
        public DateTime Saved { get; set; } public string PageTypeName { get; set; }
        public PageData CreateWritableClone() => throw null; object EPiServer.Data.Entity.IReadOnly.CreateWritableClone() => throw null;
    }
    public class BlockData : ContentData, EPiServer.Data.Entity.IReadOnly<BlockData>
    { public BlockData CreateWritableClone() => throw null; object EPiServer.Data.Entity.IReadOnly.CreateWritableClone() => throw null; }
    public class MediaData : ContentData, IContent, IVersionable, IChangeTrackable, EPiServer.Data.Entity.IReadOnly<MediaData>
    {
        public string Name { get; set; } public ContentReference ContentLink { get; set; } public ContentReference ParentLink { get; set; } public int ContentTypeID { get; set; }
        public VersionStatus Status { get; set; } public DateTime? StartPublish { get; set; } public DateTime? StopPublish { get; set; } public bool IsPendingPublish { get; set; }
        public DateTime Saved { get; set; } public string RouteSegment { get; set; }
        public MediaData CreateWritableClone() => throw null; object EPiServer.Data.Entity.IReadOnly.CreateWritableClone() => throw null;
    }
    public class ContentFolder : IContent, EPiServer.Data.Entity.IReadOnly<ContentFolder>
    {
        public PropertyDataCollection Property => throw null;
        public string Name { get; set; } public ContentReference ContentLink { get; set; } public ContentReference ParentLink { get; set; } public int ContentTypeID { get; set; }
        public ContentFolder CreateWritableClone() => throw null; object EPiServer.Data.Entity.IReadOnly.CreateWritableClone() => throw null;
    }
    public class ContentAssetFolder : ContentFolder { }
    public class ContentAssetHelper { public virtual ContentAssetFolder GetAssetFolder(ContentReference contentLink) => throw null; }
    public class ContentRootService { public virtual IEnumerable<ContentReference> List() => throw null; }
    public class LoaderOptions { public LoaderOptions Add<T>(T option) where T : LoaderOption => throw null; }
    public abstract class LoaderOption { }
    public class LanguageLoaderOption : LoaderOption { public static LanguageLoaderOption Specific(CultureInfo language) => throw null; }
    public interface ILanguageSelector { }
    public class LanguageSelector : ILanguageSelector
    {
        public LanguageSelector(string languageBranch) { }
        public static LanguageSelector MasterLanguage() => throw null;
        public static implicit operator LoaderOptions(LanguageSelector s) => throw null;
    }
    public class ContentNotFoundException : Exception
    { public ContentNotFoundException(string message, Exception inner) : base(message, inner) { } public ContentReference ContentLink { get; set; } }
    public class TypeMismatchException : Exception { }
    public interface IContentVersionRepository
    {
        IEnumerable<EPiServer.DataAbstraction.ContentVersion> List(ContentReference contentLink);
        IEnumerable<EPiServer.DataAbstraction.ContentVersion> List(ContentReference contentLink, string languageBranch);
        EPiServer.DataAbstraction.ContentVersion LoadCommonDraft(ContentReference contentLink, string languageBranch);
        void SetCommonDraft(ContentReference contentLink);
    }
    public enum PropertyDataType { Boolean, Number, FloatNumber, PageType, PageReference, Date, String, LongString, Category, LinkCollection, ContentReference, Block, Form, Json }
    public abstract class PropertyData
    {
        public string Name { get; set; } public abstract PropertyDataType Type { get; } public bool IsMetaData { get; set; } public bool IsReadOnly { get; } public bool IsLanguageSpecific { get; set; }
        public abstract object Value { get; set; } public virtual Type PropertyValueType => throw null;
        public virtual string ToWebString() => throw null;
    }
    public class PropertyBoolean : PropertyData { public override PropertyDataType Type => throw null; public override object Value { get; set; } public bool? Boolean { get; set; } }
    public class PropertyDate : PropertyData { public override PropertyDataType Type => throw null; public override object Value { get; set; } public DateTime? Date { get; set; } }
    public class PropertyFloatNumber : PropertyData { public override PropertyDataType Type => throw null; public override object Value { get; set; } public double? FloatNumber { get; set; } }
    public class PropertyNumber : PropertyData { public override PropertyDataType Type => throw null; public override object Value { get; set; } public int? Number { get; set; } }
    public class PropertyJson : PropertyData { public override PropertyDataType Type => throw null; public override object Value { get; set; } }
    public class PropertyString : PropertyData { public override PropertyDataType Type => throw null; public override object Value { get; set; } }
    public class PropertyLongString : PropertyData { public override PropertyDataType Type => throw null; public override object Value { get; set; } }
    public class XhtmlString { public XhtmlString(string s) { } public string ToEditString() => throw null; public string ToHtmlString() => throw null; }
}
namespace EPiServer.SpecializedProperties
{
    public class PropertyXhtmlString : EPiServer.Core.PropertyLongString { }
    public class PropertyContentArea : EPiServer.Core.PropertyLongString { }
    public class PropertyLinkCollection : EPiServer.Core.PropertyLongString { }
    public class PropertyUrl : EPiServer.Core.PropertyString { }
    public class PropertyContentReferenceList : EPiServer.Core.PropertyData { public override EPiServer.Core.PropertyDataType Type => throw null; public override object Value { get; set; } }
    public class LinkItem { public object LinkResolver { get; set; } public bool IsReadOnly { get; set; } }
}
namespace EPiServer.Data { public class Identity { } }
namespace EPiServer.Data.Entity
{
    public interface IReadOnly { object CreateWritableClone(); }
    public interface IReadOnly<out T> : IReadOnly { new T CreateWritableClone(); }
}
namespace EPiServer.DataAccess
{
    [Flags] public enum SaveAction { None = 0, Default = 0, Save = 1, CheckIn = 2, Publish = 3, Reject = 4, Schedule = 5, RequestApproval = 6, ActionMask = 0xFF, ForceNewVersion = 0x100, ForceCurrentVersion = 0x200, SkipValidation = 0x400, SkipSetCommonDraft = 0x1000, Patch = 0x2000 }
}
namespace EPiServer.DataAccess.Internal { internal class Placeholder { } }
namespace EPiServer.DataAbstraction
{
    public class ContentVersion
    {
        public DateTime Saved { get; } public bool IsCommonDraft { get; } public EPiServer.Core.VersionStatus Status { get; } public EPiServer.Core.ContentReference ContentLink { get; }
        public int MasterVersionID { get; } public string LanguageBranch { get; } public bool IsMasterLanguageBranch { get; }
    }
    public class ContentType { public Type ModelType { get; set; } public string Name { get; set; } public string DisplayName { get; set; } public string GroupName { get; set; } public int ID { get; set; } public Guid GUID { get; set; } public IEnumerable<PropertyDefinition> PropertyDefinitions { get; } }
    public class BlockType : ContentType { }
    public class PropertyDefinition
    {
        public string Name { get; set; } public string HelpText { get; set; } public bool Required { get; set; } public PropertyDefinitionType Type { get; set; } public string EditCaption { get; set; }
        public bool LanguageSpecific { get; set; } public bool IsReadOnly { get; }
        public PropertyDefinition CreateWritableClone() => throw null;
    }
    public class PropertyDefinitionType { public string Name { get; set; } public EPiServer.Core.PropertyDataType DataType { get; set; } public Type DefinitionType { get; set; } }
    public class BlockPropertyDefinitionType : PropertyDefinitionType { public BlockType BlockType { get; set; } }
    public interface IContentTypeRepository { IEnumerable<ContentType> List(); ContentType Load(int id); ContentType Load(Guid guid); }
    public class LanguageBranch { public string LanguageID { get; } public string Name { get; } public CultureInfo Culture { get; } }
    public interface ILanguageBranchRepository { IList<LanguageBranch> ListEnabled(); LanguageBranch Load(string languageId); LanguageBranch LoadFirstEnabledBranch(); }
    public enum ProjectStatus { Active, Published }
    public class Project { public int ID { get; set; } public string Name { get; set; } public ProjectStatus Status { get; set; } public DateTime Created { get; set; } }
    public class ProjectItem
    {
        public ProjectItem(int projectID, EPiServer.Core.IContent content) { }
        public int ID { get; } public int ProjectID { get; set; } public EPiServer.Core.ContentReference ContentLink { get; set; } public CultureInfo Language { get; set; } public string Category { get; set; }
        public ProjectItem CreateWritableClone() => throw null;
    }
    public class ProjectRepository
    {
        public virtual Project Get(int id) => throw null;
        public virtual IEnumerable<Project> List() => throw null;
        public virtual IEnumerable<ProjectItem> ListItems(int projectId) => throw null;
        public virtual IEnumerable<ProjectItem> GetItems(IEnumerable<EPiServer.Core.ContentReference> contentReferences) => throw null;
        public virtual void SaveItems(IEnumerable<ProjectItem> projectItems) => throw null;
    }
    public enum ReferenceType { PageLinkReference, ImageReference, ExternalReference }
    public class SoftLink { public ReferenceType SoftLinkType { get; set; } public EPiServer.Core.ContentReference OwnerContentLink { get; set; } }
    public interface IContentSoftLinkRepository { IList<SoftLink> Load(EPiServer.Core.ContentReference contentLink, bool reversed); }
}
namespace EPiServer.DataAnnotations { public class ImageUrlAttribute : Attribute { public ImageUrlAttribute(string path) { } public string Path { get; } } }
namespace EPiServer.Framework.DataAnnotations { internal class Placeholder { } }
namespace EPiServer.ServiceLocation
{
    public enum ServiceInstanceScope { Transient, Singleton, Scoped, Hybrid, HttpContext }
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = true)]
    public class ServiceConfigurationAttribute : Attribute
    { public ServiceConfigurationAttribute() { } public ServiceConfigurationAttribute(Type serviceType) { } public ServiceInstanceScope Lifecycle { get; set; } public Type ServiceType { get; set; } }
    [AttributeUsage(AttributeTargets.Class)] public class OptionsAttribute : Attribute { public string ConfigurationSection { get; set; } }
    public struct Injected<T> where T : class { public T Service => throw null; }
}
namespace EPiServer.Logging
{
    public interface ILogger { }
    public static class LogManager { public static ILogger GetLogger() => throw null; }
    public static class LoggerExtensions
    {
        public static void Debug(this ILogger l, string m) { } public static void Information(this ILogger l, string m) { }
        public static void Warning(this ILogger l, string m) { } public static void Error(this ILogger l, string m) { } public static void Error(this ILogger l, string m, Exception e) { }
    }
}
namespace EPiServer.Security
{
    public enum AccessLevel { NoAccess = 0, Read = 1, Create = 2, Edit = 4, Delete = 8, Publish = 16, Administer = 32, FullAccess = 63 }
    public static class ContentSecurityExtensions { public static bool QueryDistinctAccess(this EPiServer.Core.IContent c, AccessLevel a) => throw null; }
}
namespace EPiServer.Shell.Search
{
    public interface ISearchProvider { string Area { get; } string Category { get; } IEnumerable<SearchResult> Search(Query query); }
    public class SearchProviderSetting { public string FullName { get; set; } public bool IsEnabled { get; set; } public int SortIndex { get; set; } }
    public class SearchProviderPair { public string ProviderKey { get; } public ISearchProvider Provider { get; } public SearchProviderSetting Setting { get; } }
    public interface ISearchProviderManager { IEnumerable<SearchProviderPair> GetProviderPairs(); }
    public class SearchProvidersManager : ISearchProviderManager { public IEnumerable<SearchProviderPair> GetProviderPairs() => throw null; }
    public class Query { public Query(string searchQuery, int maxResults, IDictionary<string, object> parameters) { } }
    public class SearchResult
    {
        public string Title { get; set; } public string Language { get; set; } public string IconCssClass { get; set; } public IDictionary<string, string> Metadata { get; }
        public string PreviewText { get; set; } public string Url { get; set; } public ICollection<EPiServer.Shell.Web.Mvc.Html.ToolTipElement> ToolTipElements { get; }
    }
}
namespace EPiServer.Shell.Web.Mvc.Html { public class ToolTipElement { public string Label { get; set; } public string Value { get; set; } } }
namespace EPiServer.Web
{
    public enum ContextMode { Undefined, Default, Edit, Preview }
    public enum HostDefinitionType { Undefined, Primary, Edit, RedirectPermanent, RedirectTemporary }
    public class HostDefinition { public string Name { get; set; } public HostDefinitionType Type { get; set; } public Uri Url { get; } }
    public class SiteDefinition
    {
        public static SiteDefinition Current { get; set; }
        public Guid Id { get; set; } public string Name { get; set; } public Uri SiteUrl { get; set; }
        public EPiServer.Core.ContentReference StartPage { get; set; } public EPiServer.Core.ContentReference SiteAssetsRoot { get; set; }
        public EPiServer.Core.ContentReference GlobalAssetsRoot { get; set; } public EPiServer.Core.ContentReference ContentAssetsRoot { get; set; }
        public IList<HostDefinition> Hosts { get; set; }
        public IEnumerable<HostDefinition> GetHosts(CultureInfo language, bool includeWildcard) => throw null;
    }
    public interface ISiteDefinitionRepository { SiteDefinition Get(Guid id); IEnumerable<SiteDefinition> List(); }
    public interface ISiteDefinitionResolver
    {
        SiteDefinition GetByContent(EPiServer.Core.ContentReference contentLink, bool fallbackToWildcard, bool fallbackToEmpty);
        SiteDefinition GetByHostname(string hostName, bool fallbackToWildcard);
    }
    public interface IUrlSegmentGenerator { string Create(string proposedSegment); }
}
namespace EPiServer.Web.Routing
{
    public class UrlResolverArguments { public EPiServer.Web.ContextMode ContextMode { get; set; } public bool ForceCanonical { get; set; } }
    public interface IUrlResolver { string GetUrl(EPiServer.Core.ContentReference contentLink, string language, UrlResolverArguments args); }
}

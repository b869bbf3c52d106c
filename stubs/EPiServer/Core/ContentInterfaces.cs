// Stand-in for the EPiServer.Core content interfaces (IContentData, IContent, ILocale, ILocalizable, IVersionable, IChangeTrackable) and VersionStatus.
using System.Globalization;

namespace EPiServer.Core
{
    public interface IContentData { PropertyDataCollection Property { get; } }

    public interface IContent : IContentData
    {
        string Name { get; set; }
        ContentReference ContentLink { get; set; }
        ContentReference ParentLink { get; set; }
        int ContentTypeID { get; set; }
        Guid ContentGuid { get; set; }
    }

    public interface ILocale { CultureInfo Language { get; } }

    public interface ILocalizable : ILocale
    {
        IEnumerable<CultureInfo> ExistingLanguages { get; set; }
        CultureInfo MasterLanguage { get; set; }
    }

    public interface IVersionable
    {
        VersionStatus Status { get; set; }
        DateTime? StartPublish { get; set; }
        DateTime? StopPublish { get; set; }
        bool IsPendingPublish { get; set; }
    }

    public interface IChangeTrackable { DateTime Saved { get; set; } }

    public enum VersionStatus { NotCreated, Rejected, CheckedOut, CheckedIn, Published, PreviouslyPublished, DelayedPublish, AwaitingApproval }
}

// Stand-in for the EPiServer.Core content interfaces (IContentData, IContent, ILocale, ILocalizable, IVersionable, IChangeTrackable) and VersionStatus.
using System.Globalization;

namespace EPiServer.Core
{
    public interface IContentData { PropertyDataCollection Property { get; } }

    /// <summary>
    /// Getters only here; EPiServer's IContent also declares setters, plus ContentGuid and
    /// IsDeleted.
    /// </summary>
    public interface IContent : IContentData
    {
        string Name { get; set; }
        ContentReference ContentLink { get; }
        ContentReference ParentLink { get; }
        int ContentTypeID { get; }
    }

    public interface ILocale { CultureInfo Language { get; } }

    public interface ILocalizable : ILocale { IEnumerable<CultureInfo> ExistingLanguages { get; } }

    public interface IVersionable
    {
        VersionStatus Status { get; }
        DateTime? StartPublish { get; }
        DateTime? StopPublish { get; }
        bool IsPendingPublish { get; }
    }

    public interface IChangeTrackable { DateTime Saved { get; } }

    public enum VersionStatus { NotCreated, Rejected, CheckedOut, CheckedIn, Published, PreviouslyPublished, DelayedPublish, AwaitingApproval }
}

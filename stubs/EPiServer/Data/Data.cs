// Stand-in for EPiServer.Data, EPiServer.Data.Entity (IReadOnly), EPiServer.DataAccess (SaveAction), EPiServer.DataAnnotations and EPiServer.Framework.DataAnnotations.
namespace EPiServer.Data
{
    /// <summary>A data store identity: a guid with an optional numeric id.</summary>
    public class Identity
    {
        public Identity(Guid externalId) => ExternalId = externalId;
        public Guid ExternalId { get; }
        public override string ToString() => ExternalId.ToString();
    }
}

namespace EPiServer.Data.Entity
{
    public interface IReadOnly
    {
        bool IsReadOnly { get; }
        void MakeReadOnly();
        object CreateWritableClone();
    }

    public interface IReadOnly<out T> : IReadOnly { new T CreateWritableClone(); }
}

namespace EPiServer.DataAccess
{
    /// <summary>The low byte is the action (mutually exclusive values); the higher bits are modifiers.</summary>
    [Flags]
    public enum SaveAction
    {
        None = 0, Default = 0, Save = 1, CheckIn = 2, Publish = 3, Reject = 4, Schedule = 5, RequestApproval = 6, CheckOut = 7,
        ActionMask = 0xFF, ForceNewVersion = 0x100, ForceCurrentVersion = 0x200, SkipValidation = 0x400, SkipSetCommonDraft = 0x1000, Patch = 0x2000
    }
}

namespace EPiServer.DataAccess.Internal
{
    /// <summary>Marks the save that created a version (kept so the namespace exists for importers).</summary>
    public enum SaveOrigin { Editor, Import }
}

namespace EPiServer.DataAnnotations
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ImageUrlAttribute : Attribute
    {
        public ImageUrlAttribute(string path) => Path = path;
        public string Path { get; }
    }
}

namespace EPiServer.Framework.DataAnnotations
{
    /// <summary>Marks a model class as a content type by its GUID.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ContentTypeGuidAttribute : Attribute
    {
        public ContentTypeGuidAttribute(string guid) => Guid = Guid.Parse(guid);
        public Guid Guid { get; }
    }
}

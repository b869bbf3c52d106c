// Stand-in for EPiServer.Data, EPiServer.Data.Entity (IReadOnly), EPiServer.DataAccess (SaveAction), EPiServer.DataAnnotations and EPiServer.Framework.DataAnnotations.
namespace EPiServer.Data
{
    /// <summary>Placeholder: src imports this namespace but uses no type from it.</summary>
    public class Identity { }
}

namespace EPiServer.Data.Entity
{
    public interface IReadOnly { object CreateWritableClone(); }

    public interface IReadOnly<out T> : IReadOnly { new T CreateWritableClone(); }
}

namespace EPiServer.DataAccess
{
    /// <summary>The low byte is the action (mutually exclusive values); the higher bits are modifiers. Reject and CheckOut are names clients may send.</summary>
    [Flags]
    public enum SaveAction
    {
        None = 0, Default = 0, Save = 1, CheckIn = 2, Publish = 3, Reject = 4, Schedule = 5, RequestApproval = 6, CheckOut = 7,
        ActionMask = 0xFF, ForceNewVersion = 0x100, ForceCurrentVersion = 0x200, SkipValidation = 0x400, SkipSetCommonDraft = 0x1000, Patch = 0x2000
    }
}

namespace EPiServer.DataAccess.Internal
{
    /// <summary>Placeholder: src imports this namespace but uses no type from it.</summary>
    public enum SaveOrigin { }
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
    /// <summary>Placeholder: src imports this namespace but uses no type from it.</summary>
    public class ContentTypeGuidAttribute : Attribute { }
}

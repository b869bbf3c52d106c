// Stand-in for EPiServer.Url (a URL value as typed in an editor), IUriSupport, and the GetOriginalType extension.
using EPiServer.Web;

namespace EPiServer
{
    public class Url
    {
        public Url(string url) => OriginalString = url ?? string.Empty;

        public string OriginalString { get; }
        public bool IsEmpty() => string.IsNullOrWhiteSpace(OriginalString);
        public Uri Uri => Uri.TryCreate(OriginalString, UriKind.RelativeOrAbsolute, out var u) ? u : null;
        public override string ToString() => OriginalString;
        public override bool Equals(object obj) => obj is Url u && u.OriginalString == OriginalString;
        public override int GetHashCode() => OriginalString.GetHashCode();
    }

    public interface IUriSupport { string AbsoluteUrlBySettings(string url); }

    public static class TypeExtensions
    {
        /// <summary>The model class of an instance; the stand-in creates no proxies, so it is the runtime type.</summary>
        public static Type GetOriginalType(this object instance) => instance.GetType();
    }
}

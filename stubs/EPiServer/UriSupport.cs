// Stand-in for EPiServer's IUriSupport and the GetOriginalType extension.
namespace EPiServer
{
    public interface IUriSupport { string AbsoluteUrlBySettings(string url); }

    public static class TypeExtensions
    {
        /// <summary>The model class of an instance; the stand-in creates no proxies, so it is the runtime type.</summary>
        public static Type GetOriginalType(this object instance) => instance.GetType();
    }
}

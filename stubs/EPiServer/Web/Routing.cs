// Stand-in for EPiServer.Web.Routing: IUrlResolver and its arguments.
using EPiServer.Core;

namespace EPiServer.Web.Routing
{
    public class UrlResolverArguments
    {
        public ContextMode ContextMode { get; set; }
        public bool ForceCanonical { get; set; }
    }

    public interface IUrlResolver
    {
        string GetUrl(ContentReference contentLink, string language, UrlResolverArguments args);
    }
}

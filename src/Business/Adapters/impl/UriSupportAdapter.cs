/*
 * Forwards path-to-absolute-URL conversion to the platform URI support service unchanged.
 */
using EPiServer;

namespace Lanvodex.Translation.Core.Business.Adapters.impl;

internal class UriSupportAdapter(IUriSupport uriSupport) : IUriSupportAdapter
{
    public string AbsoluteUrlBySettings(string path)
    {
        return uriSupport.AbsoluteUrlBySettings(path);
    }
}

// Stand-in for the site's own content classes: one shared-block class and one custom-content class that content types use unless they name another.
using EPiServer.Core;

namespace EPiServer.StandIn
{
    /// <summary>A shared block instance as the loader returns it: block data that is also content.</summary>
    public class SharedBlock : BlockData, IContent, ILocalizable, IVersionable, IChangeTrackable { }

    /// <summary>Content of a custom kind: neither page, block, media, folder nor catalog content.</summary>
    public class CustomContent : ContentData, IContent, ILocalizable, IVersionable, IChangeTrackable { }
}

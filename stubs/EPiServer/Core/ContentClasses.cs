// Stand-in for the EPiServer.Core content classes PageData, BlockData, MediaData, ContentFolder and ContentAssetFolder.
using EPiServer.Data.Entity;

namespace EPiServer.Core
{
    public class PageData : ContentData, IContent, ILocalizable, IVersionable, IChangeTrackable
    {
        public PageData()
        {
            Property.Add(new PropertyString { Name = "PageURLSegment", IsLanguageSpecific = true });
            Property.Add(new PropertyString { Name = "PageExternalURL", IsLanguageSpecific = true });
        }

        public string PageTypeName { get; set; }
        public string URLSegment { get => this["PageURLSegment"] as string; set => this["PageURLSegment"] = value; }

        public PageData CreateWritableClone() => (PageData)CloneData();
    }

    public abstract class BlockData : ContentData, IReadOnly<BlockData>
    {
        public BlockData CreateWritableClone() => (BlockData)CloneData();
    }

    public class MediaData : ContentData, IContent, ILocalizable, IVersionable, IChangeTrackable
    {
        private string routeSegment;

        public string RouteSegment { get => routeSegment; set => Set(ref routeSegment, value); }
    }

    public class ContentFolder : ContentData, IContent, IReadOnly<ContentFolder>
    {
        public ContentFolder CreateWritableClone() => (ContentFolder)CloneData();
    }

    public class ContentAssetFolder : ContentFolder { }
}

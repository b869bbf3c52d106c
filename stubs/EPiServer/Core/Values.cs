// Stand-in for the EPiServer.Core value types XhtmlString, ContentArea and ContentAreaItem.
namespace EPiServer.Core
{
    public class XhtmlString
    {
        private readonly string html;

        public XhtmlString(string html) => this.html = html ?? string.Empty;

        public string ToHtmlString() => html;
        public string ToEditString() => html;
        public override string ToString() => html;
    }

    public class ContentAreaItem
    {
        public ContentReference ContentLink { get; set; }
        public string DisplayOption { get; set; }
    }

    public class ContentArea
    {
        public IList<ContentAreaItem> Items { get; } = new List<ContentAreaItem>();

        public ContentArea CreateWritableClone()
        {
            var clone = new ContentArea();
            foreach (var item in Items)
                clone.Items.Add(new ContentAreaItem { ContentLink = item.ContentLink, DisplayOption = item.DisplayOption });
            return clone;
        }
    }
}

// Stand-in for the EPiServer.Core value types XhtmlString, ContentArea and ContentAreaItem.
using System.Collections;
using Newtonsoft.Json.Linq;

namespace EPiServer.Core
{
    public class XhtmlString
    {
        private readonly string html;

        public XhtmlString() : this(string.Empty) { }
        public XhtmlString(string html) => this.html = html ?? string.Empty;

        public bool IsEmpty => string.IsNullOrWhiteSpace(html);
        public string ToHtmlString() => html;
        public string ToEditString() => html;
        public override string ToString() => html;
        public override bool Equals(object obj) => obj is XhtmlString x && x.html == html;
        public override int GetHashCode() => html.GetHashCode();
    }

    public class ContentAreaItem
    {
        public ContentReference ContentLink { get; set; }
        public Guid ContentGuid { get; set; }
        public string DisplayOption { get; set; }

        public ContentAreaItem CreateWritableClone() => (ContentAreaItem)MemberwiseClone();
    }

    public class ContentArea : IEnumerable<ContentAreaItem>
    {
        public IList<ContentAreaItem> Items { get; } = new List<ContentAreaItem>();
        public int Count => Items.Count;
        public bool IsEmpty => Items.Count == 0;

        public ContentArea CreateWritableClone()
        {
            var clone = new ContentArea();
            foreach (var item in Items)
                clone.Items.Add(item.CreateWritableClone());
            return clone;
        }

        /// <summary>Builds a content area from items, references, ids, or JSON objects {contentLink, displayOption}.</summary>
        public static ContentArea From(IEnumerable values)
        {
            var area = new ContentArea();
            foreach (var v in values)
                area.Items.Add(v switch
                {
                    ContentAreaItem i => i.CreateWritableClone(),
                    JObject o => new ContentAreaItem { ContentLink = PropertyContentReference.ToReference(o), DisplayOption = (string)o["displayOption"] },
                    _ => new ContentAreaItem { ContentLink = PropertyContentReference.ToReference(v) }
                });
            return area;
        }

        public override string ToString() => string.Join(",", Items.Select(i => i.ContentLink));
        public IEnumerator<ContentAreaItem> GetEnumerator() => Items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

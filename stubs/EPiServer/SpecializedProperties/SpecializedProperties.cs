// Stand-in for the EPiServer.SpecializedProperties property types (XHTML, content area, link collection, URL, reference list) and LinkItem/LinkItemCollection.
using System.Collections;
using EPiServer.Core;
using Newtonsoft.Json.Linq;

namespace EPiServer.SpecializedProperties
{
    public class PropertyXhtmlString : PropertyLongString
    {
        public override Type PropertyValueType => typeof(XhtmlString);
        protected override object ConvertValue(object v) => v as XhtmlString ?? new XhtmlString(v.ToString());
    }

    public class PropertyContentArea : PropertyLongString
    {
        public override Type PropertyValueType => typeof(ContentArea);

        /// <summary>A content area as given, or built from a JSON array of ids or objects {contentLink, displayOption}.</summary>
        protected override object ConvertValue(object v)
        {
            if (v is ContentArea given)
                return given;
            var area = new ContentArea();
            foreach (var item in (JArray)v)
                area.Items.Add(new ContentAreaItem { ContentLink = PropertyContentReference.ToReference(item), DisplayOption = (string)(item as JObject)?["displayOption"] });
            return area;
        }

        protected internal override object CopyValue(object v) => (v as ContentArea)?.CreateWritableClone();
    }

    public class PropertyLinkCollection : PropertyLongString
    {
        public override Type PropertyValueType => typeof(LinkItemCollection);
        protected override object ConvertValue(object v) => v as LinkItemCollection ?? ((JArray)v).ToObject<LinkItemCollection>();
        protected internal override object CopyValue(object v) => (v as LinkItemCollection)?.CreateWritableClone();
    }

    /// <summary>The URL is kept as the text given.</summary>
    public class PropertyUrl : PropertyString { }

    public class PropertyContentReferenceList : PropertyData
    {
        public override PropertyDataType Type => PropertyDataType.LongString;
        public override Type PropertyValueType => typeof(IList<ContentReference>);
        protected override object ConvertValue(object v) => ((IEnumerable)v).Cast<object>().Select(PropertyContentReference.ToReference).ToList();
        protected internal override object CopyValue(object v) => (v as IEnumerable<ContentReference>)?.ToList();
    }

    public class LinkItem
    {
        public string Href { get; set; }
        public string Text { get; set; }
        public string Title { get; set; }
        public string Target { get; set; }
        public IDictionary<string, string> Attributes { get; set; } = new Dictionary<string, string>();
        /// <summary>Named by the plug-in's serializer settings, which skip them.</summary>
        public object LinkResolver { get; }
        public bool IsReadOnly { get; }

        public LinkItem CreateWritableClone()
        {
            var clone = (LinkItem)MemberwiseClone();
            clone.Attributes = new Dictionary<string, string>(Attributes ?? new Dictionary<string, string>());
            return clone;
        }
    }

    public class LinkItemCollection : List<LinkItem>
    {
        public LinkItemCollection() { }
        public LinkItemCollection(IEnumerable<LinkItem> items) : base(items) { }

        public LinkItemCollection CreateWritableClone() => new(this.Select(i => i.CreateWritableClone()));
    }
}

// Stand-in for the EPiServer.SpecializedProperties property types (XHTML, content area, link collection, URL, reference list) and LinkItem/LinkItemCollection.
using System.Collections;
using EPiServer.Core;
using Newtonsoft.Json;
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
        protected override object ConvertValue(object v) => v switch
        {
            ContentArea a => a,
            string s => ContentArea.From(s.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)),
            _ => ContentArea.From((IEnumerable)v)
        };
        protected internal override object CopyValue(object v) => (v as ContentArea)?.CreateWritableClone();
    }

    public class PropertyLinkCollection : PropertyLongString
    {
        public override Type PropertyValueType => typeof(LinkItemCollection);
        protected override object ConvertValue(object v) => v switch
        {
            LinkItemCollection c => c,
            string s => JArray.Parse(s).ToObject<LinkItemCollection>(),
            JArray a => a.ToObject<LinkItemCollection>(),
            _ => JArray.FromObject(v).ToObject<LinkItemCollection>()
        };
        protected internal override object CopyValue(object v) => (v as LinkItemCollection)?.CreateWritableClone();
        public override string ToString() => Value == null ? string.Empty : JsonConvert.SerializeObject(Value);
    }

    public class PropertyUrl : PropertyString
    {
        public override Type PropertyValueType => typeof(Url);
        protected override object ConvertValue(object v) => v as Url ?? new Url(v.ToString());
    }

    public class PropertyContentReferenceList : PropertyData
    {
        public override PropertyDataType Type => PropertyDataType.LongString;
        public override Type PropertyValueType => typeof(IList<ContentReference>);
        protected override object ConvertValue(object v) => (v is string s ? s.Split(',', StringSplitOptions.RemoveEmptyEntries) : (IEnumerable)v)
            .Cast<object>().Select(PropertyContentReference.ToReference).ToList();
        protected internal override object CopyValue(object v) => (v as IEnumerable<ContentReference>)?.ToList();
        public override string ToString() => Value == null ? string.Empty : string.Join(",", (IEnumerable<ContentReference>)Value);
    }

    public class LinkItem
    {
        public string Href { get; set; }
        public string Text { get; set; }
        public string Title { get; set; }
        public string Target { get; set; }
        public IDictionary<string, string> Attributes { get; set; } = new Dictionary<string, string>();
        [JsonIgnore] public object LinkResolver { get; set; }
        [JsonIgnore] public bool IsReadOnly { get; set; }

        public LinkItem CreateWritableClone()
        {
            var clone = (LinkItem)MemberwiseClone();
            clone.Attributes = new Dictionary<string, string>(Attributes ?? new Dictionary<string, string>());
            clone.IsReadOnly = false;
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

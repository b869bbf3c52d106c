// Stand-in for the EPiServer.Core property types (string, long string, boolean, number, float, date, JSON, content/page reference).
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace EPiServer.Core
{
    public class PropertyString : PropertyData
    {
        public override PropertyDataType Type => PropertyDataType.String;
        public override Type PropertyValueType => typeof(string);
        protected override object ConvertValue(object v) => v.ToString();
    }

    public class PropertyLongString : PropertyData
    {
        public override PropertyDataType Type => PropertyDataType.LongString;
        public override Type PropertyValueType => typeof(string);
        protected override object ConvertValue(object v) => v.ToString();
    }

    public class PropertyBoolean : PropertyData
    {
        public override PropertyDataType Type => PropertyDataType.Boolean;
        public override Type PropertyValueType => typeof(bool);
        public bool? Boolean => (bool?)Value;
        protected override object ConvertValue(object v) => Convert.ToBoolean(v, CultureInfo.InvariantCulture);
    }

    public class PropertyNumber : PropertyData
    {
        public override PropertyDataType Type => PropertyDataType.Number;
        public override Type PropertyValueType => typeof(int);
        public int? Number => (int?)Value;
        protected override object ConvertValue(object v) => Convert.ToInt32(v, CultureInfo.InvariantCulture);
    }

    public class PropertyFloatNumber : PropertyData
    {
        public override PropertyDataType Type => PropertyDataType.FloatNumber;
        public override Type PropertyValueType => typeof(double);
        public double? FloatNumber => (double?)Value;
        protected override object ConvertValue(object v) => Convert.ToDouble(v, CultureInfo.InvariantCulture);
    }

    public class PropertyDate : PropertyData
    {
        public override PropertyDataType Type => PropertyDataType.Date;
        public override Type PropertyValueType => typeof(DateTime);
        public DateTime? Date => (DateTime?)Value;
        protected override object ConvertValue(object v) => v switch
        {
            DateTime d => d,
            DateTimeOffset o => o.DateTime,
            _ => DateTime.Parse(v.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind)
        };
    }

    /// <summary>Holds any JSON-shaped value (a JToken, or text kept as given).</summary>
    public class PropertyJson : PropertyData
    {
        public override PropertyDataType Type => PropertyDataType.Json;
        public override Type PropertyValueType => typeof(object);
        protected internal override object CopyValue(object v) => v is JToken t ? t.DeepClone() : v;
    }

    public class PropertyContentReference : PropertyData
    {
        public override PropertyDataType Type => PropertyDataType.ContentReference;
        public override Type PropertyValueType => typeof(ContentReference);
        protected override object ConvertValue(object v) => ToReference(v);

        /// <summary>A reference from a reference, an id or "12_345" text, or a JSON object {contentLink}.</summary>
        internal static ContentReference ToReference(object v) => v switch
        {
            ContentReference r => r,
            JObject o => ToReference(o["contentLink"]),
            JValue j => ToReference(j.Value),
            _ => ContentReference.Parse(Convert.ToString(v, CultureInfo.InvariantCulture))
        };
    }

    public class PropertyPageReference : PropertyContentReference
    {
        /// <summary>
        /// Value type stays ContentReference here; EPiServer's PropertyPageReference holds a
        /// PageReference.
        /// </summary>
        public override PropertyDataType Type => PropertyDataType.PageReference;
    }
}

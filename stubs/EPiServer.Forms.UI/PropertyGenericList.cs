// Stand-in for EPiServer Forms' generic list property (assembly "EPiServer.Forms.UI"): a list of items stored as JSON text.
using System.Collections;
using EPiServer.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EPiServer.Forms.EditView
{
    public class PropertyGenericList<T> : PropertyLongString
    {
        public override Type PropertyValueType => typeof(IList<T>);

        protected override object ConvertValue(object v) => v switch
        {
            IList<T> list => list,
            string json => JsonConvert.DeserializeObject<List<T>>(json),
            JToken token => token.ToObject<List<T>>(),
            _ => JArray.FromObject(v).ToObject<List<T>>()
        };

        protected override object CopyValue(object v) => v is IEnumerable<T> list ? JArray.FromObject(list).ToObject<List<T>>() : v;

        public override string ToString() => Value == null ? string.Empty : JsonConvert.SerializeObject(Value);
    }
}

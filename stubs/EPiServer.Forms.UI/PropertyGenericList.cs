// Stand-in for EPiServer Forms' generic list property (assembly "EPiServer.Forms.UI"): a list of items.
using EPiServer.Core;
using Newtonsoft.Json.Linq;

namespace EPiServer.Forms.EditView
{
    public class PropertyGenericList<T> : PropertyLongString
    {
        public override Type PropertyValueType => typeof(IList<T>);

        /// <summary>A list as given, or read from a JSON array.</summary>
        protected override object ConvertValue(object v) => v as IList<T> ?? ((JToken)v).ToObject<List<T>>();

        protected override object CopyValue(object v) => (v as IEnumerable<T>)?.ToList();
    }
}

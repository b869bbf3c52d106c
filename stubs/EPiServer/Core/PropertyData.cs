// Stand-in for EPiServer.Core.PropertyData, PropertyDataCollection and PropertyDataType: a named, typed value of a content item.
using System.Collections;
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace EPiServer.Core
{
    public enum PropertyDataType { Boolean, Number, FloatNumber, PageReference, Date, String, LongString, ContentReference, Block, Form, Json }

    public abstract class PropertyData
    {
        private object value;
        private bool locked;

        public string Name { get; set; }
        public abstract PropertyDataType Type { get; }
        public bool IsMetaData { get; set; }
        /// <summary>From the property definition, not from the owning instance.</summary>
        public bool IsReadOnly { get; set; }
        public bool IsLanguageSpecific { get; set; }

        /// <summary>The value; a written value is converted to <see cref="PropertyValueType"/> (JSON tokens and text are accepted).</summary>
        public virtual object Value
        {
            get => value;
            set
            {
                if (locked)
                    throw new NotSupportedException($"Property \"{Name}\" belongs to read-only content; call CreateWritableClone first");
                if (value is JValue token)
                    value = token.Value;
                this.value = value == null ? null : ConvertValue(value);
            }
        }

        public abstract Type PropertyValueType { get; }

        protected virtual object ConvertValue(object v) => v;

        /// <summary>A copy of a value of this property's type that shares no mutable state with it.</summary>
        protected internal virtual object CopyValue(object v) => v;

        public string ToWebString() => ToString();

        public override string ToString() => Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;

        public PropertyData CreateWritableClone()
        {
            var clone = (PropertyData)MemberwiseClone();
            clone.locked = false;
            clone.value = CopyValue(value);
            return clone;
        }

        internal void MakeReadOnly() => locked = true;
    }

    public class PropertyDataCollection : IEnumerable<PropertyData>
    {
        private readonly List<PropertyData> items = new();

        public PropertyData Get(string name) => items.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));

        public void Add(PropertyData property) => items.Add(property);

        public PropertyDataCollection CreateWritableClone()
        {
            var clone = new PropertyDataCollection();
            clone.items.AddRange(items.Select(p => p.CreateWritableClone()));
            return clone;
        }

        internal void MakeReadOnly() => items.ForEach(p => p.MakeReadOnly());

        public IEnumerator<PropertyData> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

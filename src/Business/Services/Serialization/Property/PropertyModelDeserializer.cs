/*
 * Reads a JSON object into a PropertyModel whose Value is the configured value member converted to
 * T. PropertyModelConverter's table uses it for the flat property types.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Serialization.Property
{
    public class PropertyModelDeserializer<T> : IPropertyModelDeserializer
    {
        private readonly Model.Properties.PropertyType propertyType;

        public PropertyModelDeserializer(Model.Properties.PropertyType propertyType)
        {
            this.propertyType = propertyType;
            ValuePropertyName = GlobalJsonSettings.DefaultValuePropertyName;
        }

        public PropertyModelDeserializer(Model.Properties.PropertyType propertyType, string valuePropertyName)
            : this(propertyType)
        {
            ValuePropertyName = valuePropertyName;
        }

        public string ValuePropertyName { get; }

        public PropertyModel Deserialize(JObject jsonObject, JsonSerializer serializer)
        {
            var name = jsonObject.TryGetValue("Name", StringComparison.InvariantCultureIgnoreCase, out var nameToken)
                ? nameToken.Value<string>()
                : null;
            var type = jsonObject.TryGetValue("Type", StringComparison.InvariantCultureIgnoreCase, out var typeToken)
                ? typeToken.Value<string>()
                : null;

            // A missing Name or Type drops the property by returning null.
            if (name == null || type == null)
            {
                return null;
            }

            // A missing value member leaves Value as default(T), which is null for the reference
            // and nullable types in the table. ToObject uses a default serializer rather than the
            // one passed in, so that serializer's settings and converters do not apply here.
            var value = jsonObject.TryGetValue(ValuePropertyName, StringComparison.InvariantCultureIgnoreCase,
                out var valueToken)
                ? valueToken.ToObject<T>()
                : default;
            return new PropertyModel(propertyType)
            {
                Name = name,
                Type = type,
                Value = value
            };
        }
    }
}

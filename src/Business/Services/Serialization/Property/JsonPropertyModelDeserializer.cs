/*
 * Turns a JSON property object into a PropertyModel of kind Json. Name and Type are read
 * case-insensitively and both are required, otherwise the result is null. The token under
 * ValuePropertyName is stored as-is without conversion, or null when absent.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Lanvodex.Translation.Core.Business.Services.Model.Properties;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Serialization.Property
{
    public class JsonPropertyModelDeserializer : IPropertyModelDeserializer
    {
        public JsonPropertyModelDeserializer()
        {
            ValuePropertyName = GlobalJsonSettings.DefaultValuePropertyName;
        }

        public string ValuePropertyName { get; }

        public PropertyModel? Deserialize(JObject jsonObject, JsonSerializer serializer)
        {
            // A Name or Type that is present but JSON null also reads as null, so the model is
            // rejected.
            var name = jsonObject.TryGetValue(nameof(PropertyModel.Name), StringComparison.InvariantCultureIgnoreCase, out var nameValue) ? nameValue.Value<string>() : null;
            var type = jsonObject.TryGetValue(nameof(PropertyModel.Type), StringComparison.InvariantCultureIgnoreCase, out var typeValue) ? typeValue.Value<string>() : null;
            if (name == null || type == null)
            {
                return null;
            }
            var value = jsonObject.TryGetValue(ValuePropertyName, StringComparison.InvariantCultureIgnoreCase, out var valueToken) ? valueToken : null;

            return new PropertyModel(PropertyType.Json)
            {
                Name = name,
                Type = type,
                Value = value
            };
        }
    }
}

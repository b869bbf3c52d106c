/*
 * Reads a property model from a JSON object and may return null. ValuePropertyName names the JSON
 * key that holds the value.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Serialization.Property;

public interface IPropertyModelDeserializer
{
    string ValuePropertyName { get; }
    PropertyModel? Deserialize(JObject jsonObject, JsonSerializer serializer);
}

/*
 * Chooses a property deserializer from the JSON object's propertyType member and returns that
 * deserializer's result. The member name is matched ignoring case.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Serialization.Property;

public class PropertyModelDeserializerDispatcher
{
    private readonly IDictionary<Model.Properties.PropertyType, IPropertyModelDeserializer>
        availableDeserializers;

    public PropertyModelDeserializerDispatcher(
        IDictionary<Model.Properties.PropertyType, IPropertyModelDeserializer> availableDeserializers)
    {
        this.availableDeserializers = availableDeserializers;
    }

    public PropertyModel Deserialize(JObject jsonObject, JsonSerializer serializer)
    {
        var typeValue = jsonObject.GetValue("propertyType", StringComparison.InvariantCultureIgnoreCase)
            .Value<string>();

        // The value is parsed as a PropertyType name, ignoring case. An unparsable value returns
        // null, as does a type with no registered deserializer. Enum.TryParse also accepts numeric
        // strings, so a number maps to the member with that value.
        if (!Enum.TryParse(typeValue, true, out Model.Properties.PropertyType type))
        {
            return null;
        }

        if (!availableDeserializers.TryGetValue(type, out var deserializer))
        {
            return null;
        }

        return deserializer.Deserialize(jsonObject, serializer);
    }
}

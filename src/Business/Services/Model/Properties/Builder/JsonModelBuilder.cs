/*
 * Handles JSON properties in both directions. Build stores the raw property value in a Json-typed
 * PropertyModel. Apply turns the model's value back into an object of the requested type by
 * deserializing its string form with the shared serializer settings.
 */
using EPiServer.Core;
using Newtonsoft.Json;
using Lanvodex.Translation.Core.Business.Services.Serialization;
using Lanvodex.Translation.Core.Models;
using System;

namespace Lanvodex.Translation.Core.Business.Services.Model.Properties.Builder;

public class JsonModelBuilder : IUpdateablePropertyModelBuilder
{
    public bool Matches(PropertyDataType propertyDataType, Type propertyDefinitionType, string propertyName)
    {
        // Any type assignable to PropertyJson matches, subclasses included, unlike the exact-type
        // checks in the date and float builders.
        return propertyDataType == PropertyDataType.Json &&
               typeof(PropertyJson).IsAssignableFrom(propertyDefinitionType);
    }

    public object Apply(PropertyModel model, Type valueType)
    {
        // The value is turned into text first, so a model value of any type is parsed from its
        // ToString result.
        var jsonString = model.Value?.ToString();
        if(!string.IsNullOrWhiteSpace(jsonString))
        {
            // valueType picks the target type, so a JSON object string paired with a class type
            // yields an instance of that class.
            return JsonConvert.DeserializeObject(jsonString, valueType, GlobalJsonSettings.SerializerSettings);
        }

        // Null, empty or whitespace input returns null without calling the deserializer.
        return null;
    }

    public PropertyModel Build(PropertyData propertyData)
    {
        return new PropertyModel(GetPropertyType())
        {
            Name = propertyData.Name,
            Type = Enum.GetName(typeof(PropertyDataType), propertyData.Type),
            Value = propertyData.Value
        };
    }

    public PropertyType GetPropertyType()
    {
        return PropertyType.Json;
    }
}

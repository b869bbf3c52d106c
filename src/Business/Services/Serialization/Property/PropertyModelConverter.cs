/*
 * Converts PropertyModel to and from JSON with Json.NET, using a table that maps each property
 * type to a reader for its value. Writing reflects over the model's public properties and renames
 * Value to the value member name that the matching reader expects, so written JSON reads back
 * through the same table. Reading loads the object and passes it to a dispatcher that picks the
 * reader from the propertyType member. The table and the dispatcher are static and shared by every
 * converter instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Serialization.Property;

public class PropertyModelConverter : JsonConverter
{
    /// <summary>
    /// One entry per property type. The second constructor argument names the JSON member that
    /// holds the value, for example "Links" for link collections and "Properties" for the nested
    /// kinds; the other entries use the default name.
    /// </summary>
    private static readonly IDictionary<Model.Properties.PropertyType, IPropertyModelDeserializer>
        deserializers =
            new Dictionary<Model.Properties.PropertyType, IPropertyModelDeserializer>
            {
                {
                    Model.Properties.PropertyType.String,
                    new PropertyModelDeserializer<string>(Model.Properties.PropertyType.String)
                },
                {
                    Model.Properties.PropertyType.Boolean,
                    new PropertyModelDeserializer<bool?>(Model.Properties.PropertyType.Boolean)
                },
                {
                    Model.Properties.PropertyType.Number,
                    new PropertyModelDeserializer<int?>(Model.Properties.PropertyType.Number)
                },
                {
                    Model.Properties.PropertyType.FloatNumber,
                    new PropertyModelDeserializer<double?>(Model.Properties.PropertyType.FloatNumber)
                },
                {
                    Model.Properties.PropertyType.Date,
                    new PropertyModelDeserializer<DateTime?>( Model.Properties.PropertyType.Date)
                },
                {
                    Model.Properties.PropertyType.XhtmlString,
                    new PropertyModelDeserializer<string>(Model.Properties.PropertyType.XhtmlString)
                },
                {
                    Model.Properties.PropertyType.Reference,
                    new PropertyModelDeserializer<string>(Model.Properties.PropertyType.Reference)
                },
                {
                    Model.Properties.PropertyType.ReferenceList,
                    new NestedContentPropertyModelDeserializer( Model.Properties.PropertyType.ReferenceList,
                        "Properties")
                },
                {
                    Model.Properties.PropertyType.StringArray,
                    new PropertyModelDeserializer<string[]>(Model.Properties.PropertyType.StringArray)
                },
                {
                    Model.Properties.PropertyType.LinkItemCollection,
                    new PropertyModelDeserializer<IEnumerable<Model.Properties.LinkItemModel>>(
                        Model.Properties.PropertyType.LinkItemCollection, "Links")
                },
                {
                    Model.Properties.PropertyType.ContentArea,
                    new NestedContentPropertyModelDeserializer(Model.Properties.PropertyType.ContentArea,
                        "Properties")
                },
                {
                    Model.Properties.PropertyType.NestedContent,
                    new NestedContentPropertyModelDeserializer(Model.Properties.PropertyType.NestedContent,
                        "Properties")
                },
                {
                    Model.Properties.PropertyType.Json,
                    new JsonPropertyModelDeserializer()
                },
                {
                    Model.Properties.PropertyType.Unknown,
                    new PropertyModelDeserializer<string>(Model.Properties.PropertyType.Unknown)
                }
            };

    /// <summary>
    /// Built over the same table that GetPropertyName reads, so reading and writing agree on value
    /// member names.
    /// </summary>
    private static readonly PropertyModelDeserializerDispatcher deserializeDispatcher =
        new(deserializers);

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        // Anything other than a PropertyModel produces no output.
        if (value is not PropertyModel propertyModel)
        {
            return;
        }

        var jsonObject = new JObject();

        // Public properties of the runtime type. Null values are left out unless the serializer
        // includes nulls.
        var properties = value.GetType().GetProperties()
            .ToDictionary(x => x, x => x.GetValue(value))
            .Where(x => serializer.NullValueHandling == NullValueHandling.Include || x.Value != null);

        foreach (var property in properties)
        {
            var jsonPropertyName = GetPropertyName(property.Key, propertyModel.PropertyType, serializer);
            // JToken.FromObject throws on a null value, which reaches here when NullValueHandling is
            // Include, so a null is written as a JSON null.
            var jsonPropertyValue = property.Value == null ? JValue.CreateNull() : JToken.FromObject(property.Value, serializer);
            jsonObject.Add(new JProperty(jsonPropertyName, jsonPropertyValue));
        }

        jsonObject.WriteTo(writer);
    }

    /// <summary>
    /// Example: for a LinkItemCollection model the Value property is written as "Links", which the
    /// contract resolver can then recase, for example to "links" with a camel-case naming strategy.
    /// A JsonProperty attribute name takes precedence and still goes through the Value check.
    /// </summary>
    private static string GetPropertyName(MemberInfo propertyInfo, Model.Properties.PropertyType propertyType,
        JsonSerializer serializer)
    {
        var name = propertyInfo.GetCustomAttribute<JsonPropertyAttribute>()?.PropertyName ?? propertyInfo.Name;

        name = string.Equals(name, "Value", StringComparison.InvariantCultureIgnoreCase)
               && deserializers.TryGetValue(propertyType, out var deserializer)
            ? deserializer.ValuePropertyName
            : name;

        return GetResolvedName(name, serializer);
    }

    /// <summary>
    /// Other resolver types, or no resolver, leave the name unchanged.
    /// </summary>
    private static string GetResolvedName(string name, JsonSerializer serializer) =>
        (serializer.ContractResolver as DefaultContractResolver)?.GetResolvedPropertyName(name) ?? name;

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
        JsonSerializer serializer)
    {
        // The whole object is loaded so that the dispatcher can inspect propertyType before
        // choosing a reader.
        var jsonObject = JObject.Load(reader);

        return deserializeDispatcher.Deserialize(jsonObject, serializer);
    }

    /// <summary>
    /// Matches only the exact PropertyModel type, not subclasses.
    /// </summary>
    public override bool CanConvert(Type objectType) => objectType == typeof(PropertyModel);
}

/*
 * Serializes objects that carry a dictionary property marked [JsonExtensionPropertySetData] by
 * building a JObject by hand. Ordinary public properties are written under their resolved names,
 * while the marked dictionary becomes a nested object keyed by its own resolved keys. Reading
 * reverses this: it creates the target without running a constructor, copies matching JSON members
 * into writable properties and rebuilds the marked dictionary from the nested object. Property
 * names on both sides go through GetPropertyName, so they follow [JsonProperty] and the
 * serializer's naming strategy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Serialization
{
    public class JsonExtensionPropertySetDataAttribute : Attribute
    {
    }

    public class JsonExtensionPropertySetDataConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
        {

            if (value is null)
            {
                return;
            }

            var jObject = new JObject();

            var properties = value
                .GetType()
                .GetProperties()
                .Where((PropertyInfo x) => x.GetCustomAttribute<JsonIgnoreAttribute>() is null);

            // Nulls are dropped unless the serializer includes them; with GlobalJsonSettings
            // (Ignore), a null property produces no member at all.
            var propertyInfos = properties.ToDictionary(x => x, x => x.GetValue(value))
                .Where(x => serializer.NullValueHandling == NullValueHandling.Include || x.Value != null);

            foreach (var kvp in propertyInfos)
            {
                var propertyInfoName = GetPropertyName(kvp.Key, serializer);
                var propertySetAttribute = kvp.Key.GetCustomAttribute<JsonExtensionPropertySetDataAttribute>();
                if (propertySetAttribute is not null)
                {
                    AddPropertySetObject(jObject, propertyInfoName, kvp.Value, serializer);
                    continue;
                }

                // Passing the serializer keeps its converters and naming strategy for nested
                // values.
                var property = new JProperty(propertyInfoName, kvp.Value == null ? JValue.CreateNull() : JToken.FromObject(kvp.Value, serializer));
                jObject.Add(property);
            }

            jObject.WriteTo(writer);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jObject = JObject.Load(reader);
            var properties = objectType
                .GetProperties()
                .Where((PropertyInfo x) => x.GetCustomAttribute<JsonIgnoreAttribute>() is null)
                .Where((PropertyInfo x) => x.CanWrite)
                .ToList();

            // No constructor or field initializer runs, so a property missing from the JSON keeps
            // its type's default (null or zero).
            var value = FormatterServices.GetUninitializedObject(objectType);
            foreach (var property in properties)
            {
                var propertyInfoName = GetPropertyName(property, serializer);
                // The lookup is case-insensitive, so "displayName" and "DisplayName" both fill
                // DisplayName.
                if (jObject.TryGetValue(propertyInfoName, StringComparison.InvariantCultureIgnoreCase, out var jToken))
                {
                    // Plain properties go through ToObject without the passed serializer, so
                    // Json.NET's default serializer converts them. A marked property whose JSON is
                    // not an object ends up null.
                    var deserializedValue = property.GetCustomAttribute<JsonExtensionPropertySetDataAttribute>() is null
                        ? jToken.ToObject(property.PropertyType)
                        : GetPropertySetObject(jToken as JObject, GetDictionaryValueType(property));
                    property.SetValue(value, deserializedValue);
                }
            }
            return value;
        }

        public override bool CanConvert(Type objectType)
        {
            // Scans public properties on every call, so this converter claims any type with at
            // least one marked property.
            return objectType
                .GetProperties()
                .Any((PropertyInfo x) => x.GetCustomAttribute<JsonExtensionPropertySetDataAttribute>() is not null);
        }

        private static string GetPropertyName(MemberInfo propertyInfo, JsonSerializer serializer)
        {
            var nameFromAttribute = propertyInfo.GetCustomAttribute<JsonPropertyAttribute>()?.PropertyName;
            var name = nameFromAttribute ?? propertyInfo.Name;
            // With the camelCase naming strategy, "DisplayName" resolves to "displayName", and a
            // name from [JsonProperty] passes through the same strategy. A resolver that is not a
            // DefaultContractResolver leaves the name unchanged.
            return GetResolvedName(name, serializer);
        }

        private static string GetResolvedName(string name, JsonSerializer serializer)
        {
            return (serializer.ContractResolver as DefaultContractResolver)?.GetResolvedPropertyName(name) ?? name;
        }

        private static readonly string _typeMismatchErrorMessage = "JsonExtensionPropertySetDataAttribute must be IDictionary<string, T>";

        private static object? GetPropertySetObject(JObject? jObject, Type valueType)
        {
            var dictType = typeof(Dictionary<,>).MakeGenericType(typeof(string), valueType);
            // Keys match case-insensitively, so JSON members that differ only in case make Add
            // throw, which surfaces as a TargetInvocationException from Invoke.
            var dictInstance = Activator.CreateInstance(dictType, StringComparer.InvariantCultureIgnoreCase);
            // Only object- and string-valued members are kept; numbers, arrays, booleans and nulls
            // are skipped without error.
            var data = jObject?.Properties().Where((p) => p.Value.Type == JTokenType.Object || p.Value.Type == JTokenType.String);

            if (data == null)
            {
                return null;
            }

            foreach (var item in data)
            {
                dictType.GetMethod("Add")!.Invoke(dictInstance, new object[] { item.Name, item.Value.ToObject(valueType) });
            }

            return dictInstance;
        }

        private static Type GetDictionaryValueType(PropertyInfo propertyInfo)
        {
            var propertyType = propertyInfo.PropertyType;
            // The declared type must be exactly IDictionary<string, T>; a property declared as
            // Dictionary<string, T> or any other type throws JsonException.
            if (!propertyType.IsGenericType
                 || propertyType.GetGenericTypeDefinition() != typeof(IDictionary<,>))
            {
                throw new JsonException(_typeMismatchErrorMessage);
            }

            var genericArgs = propertyType.GetGenericArguments();
            if (genericArgs.Length != 2 || genericArgs[0] != typeof(string))
            {
                throw new JsonException(_typeMismatchErrorMessage);
            }

            return genericArgs[1];
        }

        private static void AddPropertySetObject(JContainer container, string name, object value, JsonSerializer serializer)
        {
            var data = new JObject();

            // Only IDictionary<string, PropertyModel> values are written. For any other value, an
            // empty object is written when nulls are included, and nothing is written otherwise.
            if (value is IDictionary<string, PropertyModel> dict)
            {
                var propertyModelDictionary = dict.Where((KeyValuePair<string, PropertyModel> x) => serializer.NullValueHandling == NullValueHandling.Include || x.Value != null);
                foreach (var dataProperty in propertyModelDictionary)
                {
                    // Keys are resolved like property names, so with camelCase "MainBody" is
                    // written as "mainBody".
                    var property = new JProperty(GetResolvedName(dataProperty.Key, serializer), dataProperty.Value == null ? JValue.CreateNull() : JToken.FromObject(dataProperty.Value, serializer));
                    data.Add(property);
                }
            }
            else if (serializer.NullValueHandling != NullValueHandling.Include)
            {
                return;
            }

            container.Add(new JProperty(name, data));
        }
    }
}

/*
 * Holds the shared Json.NET settings for the translation models: camelCase names, compact output,
 * nulls dropped, and a converter list where Json.NET uses the first entry whose CanConvert accepts
 * a type. The contract resolver hides two LinkItem members when writing. InjectedConverter turns
 * Injected<T> members into null in both directions. ForceDefaultConverter declines every read and
 * write, so Json.NET falls back to its own handling wherever it is attached.
 */
using System;
using EPiServer.ServiceLocation;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using Lanvodex.Translation.Core.Business.Services.Serialization.Property;
using System.Collections.Generic;

// ReSharper disable CheckNamespace

namespace Lanvodex.Translation.Core.Business.Services.Serialization
{
    public class ForceDefaultConverter : JsonConverter
    {
        /// <summary>
        /// With CanRead and CanWrite both false, Json.NET never calls ReadJson or WriteJson and
        /// handles the value itself, so the serializer does not reach the throwing bodies below.
        /// </summary>
        public override bool CanRead => false;

        public override bool CanWrite => false;

        public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
        {
            throw new System.NotSupportedException();
        }

        public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
        {
            throw new System.NotSupportedException();
        }

        public override bool CanConvert(Type objectType)
        {
            return false;
        }
    }

    public static class GlobalJsonSettings
    {
        /// <summary>
        /// This is a single shared, mutable instance. JsonExtensionPropertySetDataConverter comes
        /// first, so it takes precedence over the later converters for any type with a
        /// [JsonExtensionPropertySetData] property.
        /// </summary>
        public static readonly JsonSerializerSettings SerializerSettings = new JsonSerializerSettings
        {
            ContractResolver = new LinkItemSuppressingContractResolver
            {
                NamingStrategy = new CamelCaseNamingStrategy()
            },
            Formatting = Formatting.None,
            NullValueHandling = NullValueHandling.Ignore,
            Converters = new List<JsonConverter>
            {
                new JsonExtensionPropertySetDataConverter(),
                new PropertyModelConverter(),
                new StringEnumConverter(),
                new InjectedConverter(),
                new IsoDateTimeConverter()
            }
        };

        /// <summary>
        /// Key of the raw value token that JsonPropertyModelDeserializer reads, matched
        /// case-insensitively.
        /// </summary>
        public const string DefaultValuePropertyName = "Value";
    }

    internal class LinkItemSuppressingContractResolver : DefaultContractResolver
    {
        /// <inheritdoc />
        protected override JsonProperty CreateProperty(System.Reflection.MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            if (member.DeclaringType == typeof(EPiServer.SpecializedProperties.LinkItem))
            {
                // Currently, the commerce assembly contains an unused property not marked as [JsonIgnore]
                //  which will fail to serialize if the EPiSerevr version is >14.
                // This updates serialization of those properties to suppress serializing those members.
                if (member.Name == nameof(EPiServer.SpecializedProperties.LinkItem.LinkResolver) || member.Name == nameof(EPiServer.SpecializedProperties.LinkItem.IsReadOnly))
                {
                    // This affects writing only; the member is still bound when reading.
                    property.ShouldSerialize = _ => false;
                }
            }

            return property;
        }
    }

    public class InjectedConverter : JsonConverter
    {
        public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
        {
            // Writes a JSON null in place of the Injected<T> wrapper, so the service it points to
            // is never serialized.
            writer.WriteNull();
        }

        public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
        {
            return null;
        }

        public override bool CanConvert(Type objectType)
        {
            // Compares generic definitions, so only Injected<T> types match. A non-generic type
            // returns false before GetGenericTypeDefinition, which would throw for it.
            return objectType.IsGenericType && typeof(Injected<>).IsAssignableFrom(objectType.GetGenericTypeDefinition());
        }
    }
}

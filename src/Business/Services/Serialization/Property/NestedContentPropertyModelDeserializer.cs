/*
 * Reads a JSON object into a PropertyModel whose Value is a dictionary of child property models,
 * keyed by JSON member name. PropertyModelConverter uses it for reference lists, content areas and
 * nested content, with the children under "Properties" rather than the default value member.
 * Object children are read through the serializer, so each child can be dispatched by its own
 * property type, and string children become plain string properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Serialization.Property
{
    public class NestedContentPropertyModelDeserializer : IPropertyModelDeserializer
    {
        private readonly Model.Properties.PropertyType propertyType;

        public NestedContentPropertyModelDeserializer(Model.Properties.PropertyType propertyType)
        {
            this.propertyType = propertyType;
            ValuePropertyName = GlobalJsonSettings.DefaultValuePropertyName;
        }

        public NestedContentPropertyModelDeserializer(Model.Properties.PropertyType propertyType,
            string valuePropertyName)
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

            // Without both Name and Type the whole property is dropped by returning null.
            if (name == null || type == null)
            {
                return null;
            }

            // A missing value member, or one that is not an object, gives an empty dictionary
            // rather than null.
            var propertiesEnumerable =
                jsonObject.TryGetValue(ValuePropertyName, StringComparison.InvariantCultureIgnoreCase,
                    out var propertiesToken) && propertiesToken.Type == JTokenType.Object
                    ? (propertiesToken as JObject)?.Properties()
                    : Enumerable.Empty<JProperty>();
            var properties = new Dictionary<string, PropertyModel>();

            foreach (var property in propertiesEnumerable)
            {
                PropertyModel valueProperty;

                switch (property.Value.Type)
                {
                    case JTokenType.Object:
                        // Read through the given serializer, so a converter for PropertyModel on
                        // that serializer handles the nested object.
                        valueProperty = property.Value.ToObject<PropertyModel>(serializer);
                        break;
                    case JTokenType.String:
                        valueProperty = new PropertyModel(Model.Properties.PropertyType.String)
                        {
                            Type = typeof(string).FullName,
                            Name = property.Name,
                            Value = property.Value.Value<string>()
                        };
                        break;
                    default:
                        // Any other kind of child, such as null, an array or a number, stops the
                        // whole read.
                        throw new Exceptions.JsonConverterException(
                            $"Property value of name=\"{property.Name}\" should be Object or String");
                }

                // Children that deserialize to null, or to a model without a Name, are left out.
                if (property.Name != null && valueProperty?.Name != null)
                {
                    properties.Add(property.Name, valueProperty);
                }
            }

            return new PropertyModel(propertyType)
            {
                Name = name,
                Type = type,
                Value = properties
            };
        }
    }
}

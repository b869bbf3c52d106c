/*
 * Handles form generic list properties stored as long strings. Build wraps the raw property value
 * in a Json-typed PropertyModel, and Apply deserializes JSON back into the requested value type.
 */
using System;
using EPiServer.Core;
using Newtonsoft.Json;
using Lanvodex.Translation.Core.Business.Services.Serialization;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Model.Properties.Builder
{
    public class PropertyGenericListModelBuilder : IUpdateablePropertyModelBuilder
    {
        private readonly IFormsAssemblyProvider formsAssemblyProvider;

        public PropertyGenericListModelBuilder(IFormsAssemblyProvider formsAssemblyProvider)
        {
            this.formsAssemblyProvider = formsAssemblyProvider;
        }

        public bool Matches(PropertyDataType propertyDataType, Type propertyDefinitionType, string propertyName)
        {
            // Only LongString data can match, and this is checked before any type inspection.
            if (propertyDataType != PropertyDataType.LongString)
            {
                return false;
            }
            // The definition type matches only when TypeUtils.GetSubclassOfRawGeneric, given the
            // list type from the forms assembly provider, returns a non-null type that is generic.
            var genericListType = TypeUtils.GetSubclassOfRawGeneric(formsAssemblyProvider.GetPropertyGenericListType(), propertyDefinitionType);
            return genericListType != null && genericListType.IsGenericType;
        }

        public object Apply(PropertyModel model, Type valueType)
        {
            var jsonString = model.Value?.ToString();
            // Null, empty or whitespace JSON gives null without calling the deserializer. Any
            // other string is deserialized into valueType using the shared GlobalJsonSettings
            // serializer settings.
            return string.IsNullOrWhiteSpace(jsonString) ? null : JsonConvert.DeserializeObject(jsonString, valueType, GlobalJsonSettings.SerializerSettings);
        }

        public PropertyModel Build(PropertyData propertyData)
        {
            // Value is passed through as stored, with no serialization here. The model is marked
            // Json through GetPropertyType.
            return new PropertyModel(GetPropertyType())
            {
                Name = propertyData.Name,
                Type = Enum.GetName(typeof(PropertyDataType), propertyData.Type),
                Value = propertyData.Value
            };
        }

        public PropertyType GetPropertyType() => PropertyType.Json;

        private class OptionItemSource
        {
            public string Caption { get; set; }
            public string Value { get; set; }
            public bool Checked { get; set; }
        }

        private class OptionItemTarget
        {
            public string Text { get; set; }
            public string OptionItemValue { get; set; }
            public bool IsDefault { get; set; }
        }
    }
}

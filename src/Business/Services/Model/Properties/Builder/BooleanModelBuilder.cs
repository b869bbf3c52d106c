/*
 * Maps boolean properties to and from PropertyModel: it matches only Boolean data defined as
 * PropertyBoolean, copies the boolean into the model, and returns the model's value unchanged when
 * applying it back.
 */
using System;
using Lanvodex.Translation.Core.Models;
using EPiServer.Core;

namespace Lanvodex.Translation.Core.Business.Services.Model.Properties.Builder
{
    public class BooleanModelBuilder : IUpdateablePropertyModelBuilder
    {
        public bool Matches(PropertyDataType propertyDataType, Type propertyDefinitionType, string propertyName)
        {
            // Both checks must hold, so Boolean data whose definition type is not PropertyBoolean
            // is left for other builders.
            return propertyDataType == PropertyDataType.Boolean && typeof(PropertyBoolean) == propertyDefinitionType;
        }

        public object Apply(PropertyModel model, Type valueType)
        {
            return model.Value;
        }

        public PropertyModel Build(PropertyData propertyData)
        {
            // Property data that is not a PropertyBoolean yields a null Value rather than an
            // exception.
            var value = (propertyData as PropertyBoolean)?.Boolean;
            return new PropertyModel(GetPropertyType())
            {
                Name = propertyData.Name,
                Type = Enum.GetName(typeof(PropertyDataType), propertyData.Type),
                Value = value
            };
        }

        public PropertyType GetPropertyType()
        {
            return PropertyType.Boolean;
        }
    }
}

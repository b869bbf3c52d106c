/*
 * Maps float-number properties to FloatNumber-typed PropertyModel objects holding the number as a
 * nullable double, and passes the model value back unchanged on update.
 */
using EPiServer.Core;
using Lanvodex.Translation.Core.Models;
using System;

namespace Lanvodex.Translation.Core.Business.Services.Model.Properties.Builder;

public class FloatNumberModelBuilder : IUpdateablePropertyModelBuilder
{
    public bool Matches(PropertyDataType propertyDataType, Type propertyDefinitionType, string propertyName)
    {
        // Both the data type and the exact definition type must match, so subclasses of
        // PropertyFloatNumber are not accepted.
        return propertyDataType == PropertyDataType.FloatNumber &&
               typeof(PropertyFloatNumber) == propertyDefinitionType;
    }

    public object Apply(PropertyModel model, Type valueType)
    {
        return model.Value;
    }

    public PropertyModel Build(PropertyData propertyData)
    {
        // The cast yields null for an argument that is not a PropertyFloatNumber, so Value is then
        // null rather than zero.
        double? value = (propertyData as PropertyFloatNumber)?.FloatNumber;
        return new PropertyModel(GetPropertyType())
        {
            Name = propertyData.Name,
            Type = Enum.GetName(typeof(PropertyDataType), propertyData.Type),
            Value = value
        };
    }

    public PropertyType GetPropertyType()
    {
        return PropertyType.FloatNumber;
    }
}

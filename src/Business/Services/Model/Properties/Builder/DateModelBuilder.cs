/*
 * Maps date properties to Date-typed PropertyModel objects carrying the property's date, and hands
 * the model value back unchanged on update.
 */
using EPiServer.Core;
using Lanvodex.Translation.Core.Models;
using System;

namespace Lanvodex.Translation.Core.Business.Services.Model.Properties.Builder;

public class DateModelBuilder : IUpdateablePropertyModelBuilder
{
    public bool Matches(PropertyDataType propertyDataType, Type propertyDefinitionType, string propertyName)
    {
        // The definition type must be exactly PropertyDate, so subclasses do not match.
        return propertyDataType == PropertyDataType.Date && typeof(PropertyDate) == propertyDefinitionType;
    }

    public object Apply(PropertyModel model, Type valueType)
    {
        // Expects a non-null model; valueType is ignored.
        return model.Value;
    }

    public PropertyModel Build(PropertyData propertyData)
    {
        // The as-cast yields null when propertyData is not a PropertyDate, leaving Value null.
        var value = (propertyData as PropertyDate)?.Date;
        return new PropertyModel(GetPropertyType())
        {
            Name = propertyData.Name,
            Type = Enum.GetName(typeof(PropertyDataType), propertyData.Type),
            Value = value
        };
    }

    public PropertyType GetPropertyType()
    {
        return PropertyType.Date;
    }
}

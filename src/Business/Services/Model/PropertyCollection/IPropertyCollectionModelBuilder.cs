/*
 * Builds property models for a content item, keyed by property name, covering either all
 * properties or only natural ones. It also picks the property model builder for a single property
 * by data type, definition type and name.
 */
using System;
using System.Collections.Generic;
using EPiServer.Core;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Model.PropertyCollection;

public interface IPropertyCollectionModelBuilder
{
    IPropertyModelBuilder GetModelBuilder(PropertyDataType propertyDataType, Type propertyDefinitionType,
        string propertyName);
    IDictionary<string, PropertyModel> BuildAllPropertyModels(ContentModelType contentModelType, IContent content);
    IDictionary<string, PropertyModel>
        BuildNaturalPropertyModels(ContentModelType contentModelType, IContent content);
}

/*
 * Converts single page or content reference properties into a PropertyModel and parses them back.
 * Build prefers the base class GetModel for the reference string. If that gives nothing, it falls
 * back to a plain Reference model holding the string.
 */
using System;
using EPiServer;
using EPiServer.Core;
using EPiServer.SpecializedProperties;
using Lanvodex.Translation.Core.Business.Adapters;
using Lanvodex.Translation.Core.Business.Exceptions;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Model.Properties.Builder
{
    public class ReferenceModelBuilder : BaseReferenceModelBuilder, IUpdateablePropertyModelBuilder
    {
        public ReferenceModelBuilder(IContentLoader contentLoader, IContentModelTypeService contentModelTypeService, IAdapterFactory adapterFactory) : base(contentLoader,
            contentModelTypeService, adapterFactory)
        {
        }

        /// <summary>
        /// Matches by data type only, accepting both PageReference and ContentReference.
        /// </summary>
        public bool Matches(PropertyDataType propertyDataType, Type propertyDefinitionType, string propertyName) =>
            propertyDataType == PropertyDataType.PageReference || propertyDataType == PropertyDataType.ContentReference;

        public object Apply(PropertyModel model, Type valueType)
        {
            // A null value clears the property rather than failing.
            if (model.Value == null)
            {
                return null;
            }

            // Any value whose string form does not parse as a ContentReference raises a
            // ValidationException that names the property.
            if (!ContentReference.TryParse(model.Value.ToString(), out ContentReference reference))
            {
                throw new ValidationException($"Value=\"{model.Value}\" of name=\"{model.Name}\" is not a reference");
            }

            return reference;
        }

        public PropertyModel Build(PropertyData propertyData)
        {
            var property = GetModel(propertyData.Name, propertyData.Value?.ToString()) ?? new PropertyModel(GetPropertyType())
            {
                Name = propertyData.Name,
                Type = Enum.GetName(typeof(PropertyDataType), propertyData.Type),
                Value = propertyData.Value?.ToString()
            };
            // The name is set again so that a model from GetModel also carries the property's own
            // name.
            property.Name = propertyData.Name;
            return property;
        }

        public PropertyType GetPropertyType() => PropertyType.Reference;
    }
}

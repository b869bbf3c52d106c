/*
 * A property-collection builder that provides nothing: every method returns null instead of an
 * empty dictionary or a builder, so callers must be ready for null.
 */
using EPiServer.Core;
using System;
using System.Collections.Generic;

namespace Lanvodex.Translation.Core.Business.Services.Model.PropertyCollection
{
    public class NoPropertiesModelBuilder : IPropertyCollectionModelBuilder
    {
        /// <summary>
        /// No property type ever gets a builder from this class.
        /// </summary>
        public IPropertyModelBuilder GetModelBuilder(PropertyDataType propertyDataType, Type propertyDefinitionType, string propertyName)
        {
            return null;
        }

        public IDictionary<string, Lanvodex.Translation.Core.Models.PropertyModel> BuildAllPropertyModels(Lanvodex.Translation.Core.Models.ContentModelType contentModelType, IContent content)
        {
            return null;
        }

        public IDictionary<string, Lanvodex.Translation.Core.Models.PropertyModel> BuildNaturalPropertyModels(Lanvodex.Translation.Core.Models.ContentModelType contentModelType, IContent content)
        {
            return null;
        }
    }
}

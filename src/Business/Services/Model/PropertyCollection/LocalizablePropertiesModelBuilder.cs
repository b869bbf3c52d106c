/*
 * A property-collection builder whose two decisions come from the injected localizable-properties
 * description: which model builder handles each property, and which property data is included.
 * Everything else, including the actual model building, is done by the base class using the
 * content model type service, the adapter factory and the content type service accessor.
 */
using Lanvodex.Translation.Core.Business.Adapters;
using EPiServer.Core;
using System;

namespace Lanvodex.Translation.Core.Business.Services.Model.PropertyCollection
{
    public class LocalizablePropertiesModelBuilder : BasePropertyCollectionModelBuilder
    {
        private readonly ILocalizablePropertiesDescription localizablePropertiesDescription;

        public LocalizablePropertiesModelBuilder(ILocalizablePropertiesDescription localizablePropertiesDescription,
            IContentModelTypeService contentModelTypeService, IAdapterFactory adapterFactory,
            Func<Business.Services.ContentType.IContentTypeService> contentTypeServiceAccessor)
            : base(contentModelTypeService, adapterFactory, contentTypeServiceAccessor)
        {
            this.localizablePropertiesDescription = localizablePropertiesDescription;
        }

        /// <summary>
        /// Whatever the description returns, including null, is returned as is.
        /// </summary>
        public override IPropertyModelBuilder GetModelBuilder(PropertyDataType propertyDataType, Type propertyDefinitionType, string propertyName)
        {
            return localizablePropertiesDescription.GetModelBuilder(propertyDataType, propertyDefinitionType, propertyName);
        }

        /// <summary>
        /// The base class uses this filter to pick the properties it builds models for.
        /// </summary>
        protected override IPropertyDataFilter GetFilter()
        {
            return localizablePropertiesDescription.Filter;
        }
    }
}

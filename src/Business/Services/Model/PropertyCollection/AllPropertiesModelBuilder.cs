/*
 * Looks up a builder for each property in the description's list and falls back to
 * DefaultModelBuilder when the list has no match. It takes only that list from the description and
 * passes every property through its own AllPropertyDataFilter, not the description's
 * language-specific filter. A null builder makes the base walk leave that property out.
 */
using System;
using EPiServer.Core;
using Lanvodex.Translation.Core.Business.Adapters;
using Lanvodex.Translation.Core.Business.Services.Model.Filter;
using Lanvodex.Translation.Core.Business.Services.Model.Properties.Builder;

namespace Lanvodex.Translation.Core.Business.Services.Model.PropertyCollection
{
    /// <summary>
    /// Every property, built by the description's updateable builders, with DefaultModelBuilder last
    /// for whatever none of them matches.
    /// </summary>
    public class AllPropertiesModelBuilder : BasePropertyCollectionModelBuilder
    {
        private readonly ILocalizablePropertiesDescription localizablePropertiesDescription;
        /// <summary>
        /// One instance per collection builder, reused for every property it cannot otherwise
        /// match.
        /// </summary>
        private readonly DefaultModelBuilder defaultModelBuilder = new DefaultModelBuilder();

        public AllPropertiesModelBuilder(ILocalizablePropertiesDescription localizablePropertiesDescription,
            IContentModelTypeService contentModelTypeService, IAdapterFactory adapterFactory,
            Func<Business.Services.ContentType.IContentTypeService> contentTypeServiceAccessor)
            : base(contentModelTypeService, adapterFactory, contentTypeServiceAccessor)
        {
            this.localizablePropertiesDescription = localizablePropertiesDescription;
        }

        public override IPropertyModelBuilder GetModelBuilder(PropertyDataType propertyDataType, Type propertyDefinitionType, string propertyName)
        {
            // The cast gives both sides of ?? a common type; if the default builder does not match
            // either, the result is null.
            return (IPropertyModelBuilder)localizablePropertiesDescription.GetModelBuilder(propertyDataType, propertyDefinitionType, propertyName)
                   ?? (defaultModelBuilder.Matches(propertyDataType, propertyDefinitionType, propertyName) ? defaultModelBuilder : null);
        }

        protected override IPropertyDataFilter GetFilter()
        {
            // The base walk calls this once per BuildNaturalPropertyModels, so each walk gets a
            // new filter.
            return new AllPropertyDataFilter();
        }
    }
}

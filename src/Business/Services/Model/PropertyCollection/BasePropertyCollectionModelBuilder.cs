using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Core;
using Lanvodex.Translation.Core.Business.Adapters;
using Lanvodex.Translation.Core.Business.Services.ContentType;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Model.PropertyCollection
{
    /// <summary>
    /// Walks a content's properties: the subclass decides which ones pass (GetFilter) and which
    /// builder turns each into a model (GetModelBuilder).
    /// </summary>
    public abstract class BasePropertyCollectionModelBuilder : IPropertyCollectionModelBuilder
    {
        /// <summary>
        /// Takes the services as the subclasses pass them; the walk below needs none of them.
        /// </summary>
        protected BasePropertyCollectionModelBuilder(IContentModelTypeService contentModelTypeService,
            IAdapterFactory adapterFactory, Func<IContentTypeService> contentTypeServiceAccessor)
        {
        }

        public abstract IPropertyModelBuilder GetModelBuilder(PropertyDataType propertyDataType, Type propertyDefinitionType, string propertyName);

        protected abstract IPropertyDataFilter GetFilter();

        /// <summary>
        /// The natural properties plus the synthetic ones of the model type (e.g. the content name),
        /// which win on a name clash.
        /// </summary>
        public IDictionary<string, PropertyModel> BuildAllPropertyModels(ContentModelType contentModelType, IContent content)
        {
            var models = BuildNaturalPropertyModels(contentModelType, content);
            foreach (var syntheticProperty in LocalizationHelper.GetSyntheticProperties(contentModelType))
            {
                models[syntheticProperty.Name] = new PropertyModel(syntheticProperty.Type)
                {
                    Name = syntheticProperty.Name,
                    Type = syntheticProperty.DataType,
                    Value = syntheticProperty.GetValueFunc(content)
                };
            }

            return models;
        }

        /// <summary>
        /// Properties with no matching builder are left out; the key is the property name.
        /// </summary>
        public IDictionary<string, PropertyModel> BuildNaturalPropertyModels(ContentModelType contentModelType, IContent content)
        {
            var filter = GetFilter();
            var models = new Dictionary<string, PropertyModel>();
            foreach (var propertyData in content.Property.Where(x => filter.Match(contentModelType, x)))
            {
                var model = GetModelBuilder(propertyData.Type, propertyData.GetType(), propertyData.Name)?.Build(propertyData);
                if (model != null)
                {
                    models[propertyData.Name] = model;
                }
            }

            return models;
        }
    }
}

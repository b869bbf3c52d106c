/*
 * Converts content reference list properties into a PropertyModel whose value is a dictionary of
 * per-item reference models. It also parses such a dictionary back into a list of ContentReference
 * values. Item models come from the base class GetModel and are named item1, item2 and so on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using EPiServer;
using EPiServer.Core;
using EPiServer.SpecializedProperties;
using Lanvodex.Translation.Core.Business.Adapters;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Model.Properties.Builder
{
    public class ReferenceListModelBuilder : BaseReferenceModelBuilder, IUpdateablePropertyModelBuilder
    {
        public ReferenceListModelBuilder(IContentLoader contentLoader, IContentModelTypeService contentModelTypeService, IAdapterFactory adapterFactory) : base(
            contentLoader, contentModelTypeService, adapterFactory)
        {
        }

        /// <summary>
        /// Matching looks only at the definition type; the data type and the property name are
        /// ignored.
        /// </summary>
        public bool Matches(PropertyDataType propertyDataType, Type propertyDefinitionType, string propertyName) =>
            typeof(PropertyContentReferenceList) == propertyDefinitionType;

        public object Apply(PropertyModel model, Type valueType)
        {
            // Any value that is not a dictionary of PropertyModel, null included, is rejected with
            // a ValidationException.
            if (!(model.Value is IDictionary<string, PropertyModel> dict))
            {
                throw new ValidationException($"Property name=\"{model.Name}\" should be a list of references, but it is not");
            }

            // Dictionary keys are ignored. Each entry's inner Value is turned into a string and
            // parsed with ContentReference.Parse, in the dictionary's enumeration order.
            return dict.Select(x => ContentReference.Parse(x.Value.Value.ToString())).ToList();
        }

        /// <summary>
        /// A null or non-enumerable property value still gives an empty dictionary, because
        /// Serialize never returns null.
        /// </summary>
        public PropertyModel Build(PropertyData propertyData)
        {
            return new PropertyModel(GetPropertyType())
            {
                Name = propertyData.Name,
                Type = Enum.GetName(typeof(PropertyDataType), propertyData.Type),
                Value = Serialize(propertyData.Value as IEnumerable<ContentReference>)?.ToDictionary(x => x.Name)
            };
        }

        public PropertyType GetPropertyType() => PropertyType.ReferenceList;

        private IEnumerable<PropertyModel> Serialize(IEnumerable<ContentReference> references)
        {
            int index = 1;
            // The index advances for every element, including empty references that are dropped
            // later. For example, the list [A, empty, B] yields items named item1 and item3.
            return (references ?? Enumerable.Empty<ContentReference>()).Select(x => Serialize(x, index++)).Where(x => x != null);
        }

        private PropertyModel Serialize(ContentReference reference, int index)
        {
            // Null or empty references produce no model.
            if (ContentReference.IsNullOrEmpty(reference))
            {
                return null;
            }

            string name = $"item{index}";
            
            return GetModel(name, reference);
        }
    }
}

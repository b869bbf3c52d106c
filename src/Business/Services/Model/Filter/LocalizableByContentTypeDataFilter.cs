/*
 * Decides whether a property counts as localizable. It first defers to a forced sub-filter, and
 * otherwise looks the property up in a given content type's field list.
 */
using System;
using System.Linq;
using EPiServer.Core;
using Lanvodex.Translation.Core.Business.Services.ContentType;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Model.Filter
{
    public class LocalizableByContentTypeDataFilter : IPropertyDataFilter
    {
        private readonly IContentTypeService contentTypeService;
        private readonly IPropertyDataFilter subFilter;
        private int? contentTypeId;

        public LocalizableByContentTypeDataFilter(IPropertyDataFilter subFilter, IContentTypeService contentTypeService, int? contentTypeId)
        {
            this.subFilter = subFilter;
            this.contentTypeService = contentTypeService;
            this.contentTypeId = contentTypeId;
        }

        public bool Match(ContentModelType contentModelType, PropertyData propertyData)
        {
            // The sub-filter decides only when it is forced, and a non-forced sub-filter is never
            // asked to match. With AllPropertyDataFilter as the sub-filter, every property matches
            // here.
            if (subFilter.Force() && subFilter.Match(contentModelType, propertyData))
            {
                return true;
            }

            // Without a content type id there is no field list to consult, so the property is
            // rejected.
            if (contentTypeId == null)
            {
                return false;
            }

            // Field names match case-insensitively, and the first matching field's
            // LanguageSpecific flag is the answer. A property with no matching field gets false
            // from FirstOrDefault.
            return contentTypeService.ListContentTypeFields(contentTypeId.Value, true)
                .Where(field => string.Equals(field.Name, propertyData.Name, StringComparison.InvariantCultureIgnoreCase))
                .Select(field => field.LanguageSpecific).FirstOrDefault();
        }

        public bool Force()
        {
            return false;
        }
    }
}

/*
 * Property filter that accepts every property and reports itself as forced.
 */
using EPiServer.Core;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Model.Filter
{
    public class AllPropertyDataFilter : IPropertyDataFilter
    {
        public bool Match(ContentModelType contentModelType, PropertyData propertyData)
        {
            return true;
        }

        /// <summary>
        /// Because Force returns true, LocalizableByContentTypeDataFilter accepts this filter's
        /// match before it runs any content type lookup.
        /// </summary>
        public bool Force()
        {
            return true;
        }
    }
}

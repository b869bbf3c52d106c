/*
 * Property filter that hands the localizable check to LocalizationHelper and is never forced.
 */
using EPiServer.Core;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Model.Filter
{
    public class LocalizablePropertyDataFilter : IPropertyDataFilter
    {
        public bool Match(ContentModelType contentModelType, PropertyData propertyData)
        {
            return LocalizationHelper.IsLocalizable(contentModelType, propertyData);
        }

        /// <summary>
        /// Because it is not forced, LocalizableByContentTypeDataFilter skips it as a sub-filter
        /// and uses the content type lookup instead.
        /// </summary>
        public bool Force()
        {
            return false;
        }
    }
}

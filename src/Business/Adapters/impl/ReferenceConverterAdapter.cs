/*
 * Implements IReferenceConverter by passing GetRootLink through to the Commerce catalog
 * ReferenceConverter, so callers don't depend on that concrete class.
 */
using EPiServer.Core;
using Mediachase.Commerce.Catalog;

namespace Lanvodex.Translation.Core.Business.Adapters.impl
{
    internal class ReferenceConverterAdapter : IReferenceConverter
    {
        private readonly ReferenceConverter referenceConverter;

        public ReferenceConverterAdapter(ReferenceConverter referenceConverter)
        {
            this.referenceConverter = referenceConverter;
        }

        public ContentReference GetRootLink()
        {
            return referenceConverter.GetRootLink();
        }
    }
}

/*
 * Declares a contract for getting the catalog's root content reference.
 */
using EPiServer.Core;

namespace Lanvodex.Translation.Core.Business.Adapters
{
    public interface IReferenceConverter
    {
        ContentReference GetRootLink();
    }
}

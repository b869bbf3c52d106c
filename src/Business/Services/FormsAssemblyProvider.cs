/*
 * Finds the generic PropertyGenericList type of the Forms UI assembly by reflection, once per
 * instance through a Lazy<T>.
 */
using EPiServer.Logging;
using EPiServer.ServiceLocation;
using System;
using System.Linq;

namespace Lanvodex.Translation.Core.Business.Services
{
    [ServiceConfiguration(typeof(IFormsAssemblyProvider))]
    public class FormsAssemblyProvider : IFormsAssemblyProvider
    {
        private readonly Lazy<Type> propertyGenericListType = new Lazy<Type>(LoadPropertyGenericListType);

        private static readonly ILogger logger = LogManager.GetLogger();

        /// <summary>
        /// Takes the first loaded assembly named EPiServer.Forms.UI, ignoring case, and returns its
        /// first exported generic type whose generic definition's full name starts with the
        /// PropertyGenericList prefix. Any exception in the search is logged and null is returned,
        /// so the Lazy never sees an exception and keeps whatever comes back, null included.
        /// </summary>
        private static Type LoadPropertyGenericListType()
        {
            try
            {
                return AppDomain.CurrentDomain.GetAssemblies()
                                .Where(
                                    a =>
                                    "EPiServer.Forms.UI".Equals(a.GetName().Name,
                                                                StringComparison.InvariantCultureIgnoreCase))
                                .FirstOrDefault()
                                .GetExportedTypes().Where(t => t.IsGenericType)
                                .Where(
                                    t =>
                                    t.GetGenericTypeDefinition().FullName
                                     .StartsWith("EPiServer.Forms.EditView.PropertyGenericList",
                                                 StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
            }
            catch (Exception e)
            {
                logger.Error("Couldn't get PropertyGenericList type", e);
            }

            return null;
        }

        public Type GetPropertyGenericListType()
        {
            return propertyGenericListType.Value;
        }
    }
}

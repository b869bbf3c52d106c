/*
 * Finds the link-data types of the Geta generic-links library by reflection over the loaded
 * assemblies, each lookup cached in its own RetryableCache. Generic types are matched by name
 * prefix in Geta assemblies only, and the plain type by exact name in every loaded assembly.
 */
using EPiServer.ServiceLocation;
using System;
using System.Linq;

namespace Lanvodex.Translation.Core.Business.Services
{
    [ServiceConfiguration(typeof(IGetaLinksAssemblyProvider))]
    public class GetaLinksAssemblyProvider : IGetaLinksAssemblyProvider
    {
        private const string PropertyLinkDataTypeName = "Geta.Optimizely.GenericLinks.PropertyLinkData";
        private const string PropertyLinkDataCollectionTypeName = "Geta.Optimizely.GenericLinks.PropertyLinkDataCollection";
        private const string LinkDataCollectionTypeName = "Geta.Optimizely.GenericLinks.LinkDataCollection";

        private readonly RetryableCache<Type> propertyLinkDataCollectionGenericType;
        private readonly RetryableCache<Type> linkDataCollectionGenericType;
        private readonly RetryableCache<Type> propertyLinkDataType;

        /// <summary>
        /// The descriptions are used only in the caches' log messages.
        /// </summary>
        public GetaLinksAssemblyProvider()
        {
            propertyLinkDataCollectionGenericType = new RetryableCache<Type>(
                () => FindGetaGenericType(PropertyLinkDataCollectionTypeName),
                "Geta.Optimizely.GenericLinks.PropertyLinkDataCollection<TLinkData> type");
            linkDataCollectionGenericType = new RetryableCache<Type>(
                () => FindGetaGenericType(LinkDataCollectionTypeName),
                "Geta.Optimizely.GenericLinks.LinkDataCollection<TLinkData> type");
            propertyLinkDataType = new RetryableCache<Type>(
                () => FindType(PropertyLinkDataTypeName),
                "Geta.Optimizely.GenericLinks.PropertyLinkData type");
        }

        /// <summary>
        /// Searches assemblies whose simple name starts with "Geta.", ignoring case, and returns
        /// the first exported generic type whose definition's full name starts with the prefix. A
        /// prefix is needed because such names end with the arity, as in
        /// PropertyLinkDataCollection`1.
        /// </summary>
        private static Type FindGetaGenericType(string fullNamePrefix)
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies()
                                      .Where(a => a.GetName().Name.StartsWith("Geta.",
                                                                              StringComparison
                                                                                  .InvariantCultureIgnoreCase));

            foreach (var assembly in assemblies)
            {
                var type = assembly.GetExportedTypes()
                                   .Where(t => t.IsGenericType)
                                   .FirstOrDefault(t => t.GetGenericTypeDefinition().FullName.StartsWith(
                                                       fullNamePrefix,
                                                       StringComparison.InvariantCultureIgnoreCase));
                if (type != null)
                {
                    return type;
                }
            }

            return null;
        }

        /// <summary>
        /// Looks up the exact full name with Assembly.GetType in each loaded assembly and keeps the
        /// first non-null result, or null if no assembly defines it.
        /// </summary>
        private static Type FindType(string fullTypeName)
        {
            var types = AppDomain.CurrentDomain.GetAssemblies()
                                      .Select(assembly => assembly.GetType(fullTypeName));
            return types.FirstOrDefault(t => t != null);
        }

        public Type GetPropertyLinkDataCollectionGenericType()
        {
            return propertyLinkDataCollectionGenericType.Value;
        }

        public Type GetLinkDataCollectionGenericType()
        {
            return linkDataCollectionGenericType.Value;
        }

        public Type GetPropertyLinkDataType()
        {
            return propertyLinkDataType.Value;
        }
    }
}

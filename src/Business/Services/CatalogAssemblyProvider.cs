/*
 * Finds Commerce catalog types and the catalog root link at run time by searching the assemblies
 * already loaded into the AppDomain, so there is no compile-time reference to Commerce. Each
 * lookup is wrapped in a RetryableCache set up in the constructor, and every public getter only
 * reads its cache's Value, so the reflection runs on first use. A lookup that finds nothing is
 * cached as absent for the life of the process, while one that throws is tried again on the next
 * call.
 */
using System;
using System.Linq;
using System.Reflection;
using EPiServer.ServiceLocation;
using EPiServer.Core;

namespace Lanvodex.Translation.Core.Business.Services
{
    [ServiceConfiguration(typeof(ICatalogAssemblyProvider))]
    public class CatalogAssemblyProvider : ICatalogAssemblyProvider
    {
        private const string CommerceAssemblyName = "EpiServer.Business.Commerce";
        private const string MediachaseAssemblyName = "Mediachase.Commerce";

        private readonly IServiceProvider serviceProvider;

        private readonly RetryableCache<Type> catalogContentBaseType;
        private readonly RetryableCache<Type> entryContentBaseType;
        private readonly RetryableCache<Type> nodeContentType;
        private readonly RetryableCache<ContentReference> catalogRootLink;
        private readonly RetryableCache<AssemblyName> commerceAssemblyName;

        public CatalogAssemblyProvider(IServiceProvider serviceProvider)
        {
            this.serviceProvider = serviceProvider;

            catalogContentBaseType = new RetryableCache<Type>(
                () => FindCommerceType("EPiServer.Commerce.Catalog.ContentTypes.CatalogContentBase"),
                "CatalogContentBase type");
            entryContentBaseType = new RetryableCache<Type>(
                () => FindCommerceType("EPiServer.Commerce.Catalog.ContentTypes.EntryContentBase"),
                "EntryContentBase type");
            nodeContentType = new RetryableCache<Type>(
                () => FindCommerceType("EPiServer.Commerce.Catalog.ContentTypes.NodeContent"),
                "NodeContent type");
            catalogRootLink = new RetryableCache<ContentReference>(LoadCatalogRootLink, "root link for Catalog structure");
            // GetName is applied only when the assembly is found; otherwise the loader yields null
            // and the cache records the name as absent.
            commerceAssemblyName = new RetryableCache<AssemblyName>(() => FindAssembly(CommerceAssemblyName)?.GetName(), "Commerce assembly name");
        }

        /// <summary>
        /// Takes the first loaded assembly whose simple name matches, ignoring case, or null if
        /// none is loaded when this runs.
        /// </summary>
        private static Assembly FindAssembly(string name) =>
            AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => name.Equals(a.GetName().Name, StringComparison.InvariantCultureIgnoreCase));
        private static Type FindCommerceType(string fullTypeName)
        {
            var assembly = FindAssembly(CommerceAssemblyName);
            // Compares full names ignoring case, among public types only; a missing assembly or
            // type gives null.
            return assembly?.GetExportedTypes()
                           .FirstOrDefault(
                               t => t.FullName.Equals(fullTypeName, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// Finds the ReferenceConverter type in the Mediachase assembly, resolves an instance of it
        /// from the service provider and calls its parameterless GetRootLink. Null comes back when
        /// the assembly or type is absent; exceptions from resolving or invoking reach the
        /// RetryableCache, which logs them and retries on the next access.
        /// </summary>
        private ContentReference LoadCatalogRootLink()
        {
            var assembly = FindAssembly(MediachaseAssemblyName);
            if (assembly == null)
            {
                return null;
            }

            var type = assembly.GetExportedTypes()
                               .FirstOrDefault(t => t.FullName.Equals("Mediachase.Commerce.Catalog.ReferenceConverter",
                                                                       StringComparison.InvariantCultureIgnoreCase));
            if (type == null)
            {
                return null;
            }

            var service = serviceProvider.GetService(type);
            return (ContentReference)type.GetMethod("GetRootLink").Invoke(service, Array.Empty<object>());
        }

        public AssemblyName GetAssemblyName()
        {
            return commerceAssemblyName.Value;
        }

        public Type GetCatalogBaseType()
        {
            return catalogContentBaseType.Value;
        }

        public ContentReference GetCatalogRootLink()
        {
            return catalogRootLink.Value;
        }

        public Type GetEntryContentBaseType()
        {
            return entryContentBaseType.Value;
        }

        public Type GetNodeContentType()
        {
            return nodeContentType.Value;
        }
    }
}

/*
 * Supplies the catalog base, entry and node types, the catalog root link and an assembly name, as
 * runtime Type and AssemblyName values.
 */
using System;
using System.Reflection;
using EPiServer.Core;

namespace Lanvodex.Translation.Core.Business.Services;

public interface ICatalogAssemblyProvider
{
    Type GetCatalogBaseType();
    ContentReference GetCatalogRootLink();
    AssemblyName GetAssemblyName();
    Type GetEntryContentBaseType();
    Type GetNodeContentType();
}

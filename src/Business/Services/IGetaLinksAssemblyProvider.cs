/*
 * Supplies three link-data related types as runtime Type values for use by reflection.
 */
using System;

namespace Lanvodex.Translation.Core.Business.Services;

public interface IGetaLinksAssemblyProvider
{
    Type GetPropertyLinkDataCollectionGenericType();
    Type GetLinkDataCollectionGenericType();
    Type GetPropertyLinkDataType();
}

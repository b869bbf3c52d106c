/*
 * Supplies a generic property list type as a runtime Type value.
 */
using System;

namespace Lanvodex.Translation.Core.Business.Services;

public interface IFormsAssemblyProvider
{
    Type GetPropertyGenericListType();
}

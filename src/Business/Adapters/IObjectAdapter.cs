/*
 * Reports an object's original type, as seen through any generated proxy type.
 */
using System;

namespace Lanvodex.Translation.Core.Business.Adapters;

public interface IObjectAdapter
{
    Type GetOriginalType();
}

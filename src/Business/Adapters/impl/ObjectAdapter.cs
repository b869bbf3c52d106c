/*
 * Gets an object's original type through EPiServer's GetOriginalType extension method.
 */
using System;
using EPiServer;

namespace Lanvodex.Translation.Core.Business.Adapters.impl;

internal class ObjectAdapter(object content) : IObjectAdapter
{
    public Type GetOriginalType()
    {
        return content.GetOriginalType();
    }
}

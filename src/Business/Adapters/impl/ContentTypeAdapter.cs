/*
 * Reads the ImageUrlAttribute from a content type's model class by reflection.
 */
using System;
using System.Reflection;
using EPiServer.DataAbstraction;
using EPiServer.DataAnnotations;

namespace Lanvodex.Translation.Core.Business.Adapters.impl;

public class ContentTypeAdapter(ContentType contentType) : IContentTypeAdapter
{

    public ImageUrlAttribute? GetImageUrlAttribute()
    {
        // A content type with no model class has nothing to reflect on, so null is returned.
        if (contentType.ModelType == null)
        {
            return null;
        }

        // GetCustomAttribute also searches base classes, and throws if more than one matching
        // attribute is found.
        return (ImageUrlAttribute?)Attribute.GetCustomAttribute(contentType.ModelType, typeof(ImageUrlAttribute));
    }
}

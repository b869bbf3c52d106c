/*
 * Tells whether an implementer handles a property, by data type, definition type and name.
 */
using System;
using EPiServer.Core;

namespace Lanvodex.Translation.Core.Business.Services.Model;

public interface IPropertyMatcher
{
    bool Matches(PropertyDataType propertyDataType, Type propertyDefinitionType, string propertyName);
}

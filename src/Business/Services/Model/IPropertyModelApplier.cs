/*
 * Matching property handler that turns a property model back into a value of the requested type,
 * or null.
 */
using System;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Model;

public interface IPropertyModelApplier : IPropertyMatcher
{
    object? Apply(PropertyModel model, Type valueType);
}

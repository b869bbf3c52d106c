/*
 * Filters a sequence of models by a filter parameter and returns the matching ones.
 */
using System.Collections.Generic;

namespace Lanvodex.Translation.Core.Business.Services;

public interface IContentFilterProvider<T>
{
    IEnumerable<T> Filter(IEnumerable<T> models, Models.Parameters.Filter filterBy);
}

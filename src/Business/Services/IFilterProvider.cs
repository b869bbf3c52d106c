/*
 * Builds a predicate over items of type T from a filter term.
 */
using System;

namespace Lanvodex.Translation.Core.Business.Services;

public interface IFilterProvider<in T, in TFilter>
{
    Func<T, bool> Filter(TFilter filterTerm);
}

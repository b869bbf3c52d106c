/*
 * Base for filtering a sequence with a Filter; subclasses supply the predicate. A null sequence or
 * filter returns the input unchanged, with a null sequence coming back as null.
 */
using Lanvodex.Translation.Core.Models;
using Lanvodex.Translation.Core.Models.Parameters;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Lanvodex.Translation.Core.Business.Services
{
    public abstract class EntityContentFilterProvider<T> : IContentFilterProvider<T>
    {
        public IEnumerable<T> Filter(IEnumerable<T> models, Filter filterBy)
        {
            if (models == null || filterBy == null)
            {
                return models;
            }

            return models.Where(GetFilterPredicate(filterBy));
        }

        protected abstract Func<T, bool> GetFilterPredicate(Filter filterBy);
    }
}

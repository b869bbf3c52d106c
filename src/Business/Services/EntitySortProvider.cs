/*
 * Base for sorting content models by an enum member named in Sort.SortBy; subclasses map each enum
 * value to a key selector.
 */
using Lanvodex.Translation.Core.Models;
using Lanvodex.Translation.Core.Models.Parameters;

using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanvodex.Translation.Core.Business.Services
{
    public abstract class EntitySortProvider<TEntity, TEntitySort> : ISortProvider<TEntity>
        where TEntity : ContentModel where TEntitySort : struct
    {
        protected abstract Dictionary<TEntitySort, System.Func<TEntity, object>> GetCompareSelectors();

        public IEnumerable<TEntity> SortBy(IEnumerable<TEntity> models, Sort sortBy)
        {
            // This null check runs before the enum check, so a non-enum TEntitySort throws only
            // once a sort field is requested.
            if (models == null || sortBy?.SortBy == null)
            {
                return models;
            }

            if (!typeof(TEntitySort).IsEnum)
            {
                throw new ArgumentException($"Entity sort type {typeof(TEntitySort).FullName} is not enumeration");
            }

            // Parsing ignores case, so "name" matches a Name member. An unknown name, or a member
            // without a selector, leaves the order unchanged.
            var isParsed = Enum.TryParse<TEntitySort>(sortBy.SortBy, true, out var selector);

            if (!isParsed || !GetCompareSelectors().ContainsKey(selector))
            {
                return models;
            }

            // DESC sorts descending; any other direction sorts ascending.
            return sortBy.OrderBy == OrderDirection.DESC ? models.OrderByDescending(GetCompareSelectors()[selector]) : models.OrderBy(GetCompareSelectors()[selector]);
        }
    }
}

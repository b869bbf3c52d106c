/*
 * Pages a sequence with Skip and Take. A null Pagination returns it as is, and Offset 20 with
 * Limit 10 yields the 21st to 30th items.
 */
using System.Collections.Generic;
using System.Linq;
using Lanvodex.Translation.Core.Models.Parameters;

namespace Lanvodex.Translation.Core.Business.Services
{
    public static class EntityExtensions
    {
        public static IEnumerable<T> GetPaged<T>(this IEnumerable<T> enumerable, Pagination pagination)
        {
            if (pagination == null)
            {
                return enumerable;
            }
            return enumerable
                .Skip(pagination.Offset).Take(pagination.Limit); ;
        }
    }
}

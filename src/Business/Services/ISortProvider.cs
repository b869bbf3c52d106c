/*
 * Orders a sequence of content models by a sort parameter and returns the reordered sequence.
 */
using System.Collections.Generic;
using Lanvodex.Translation.Core.Models;
using Lanvodex.Translation.Core.Models.Parameters;

namespace Lanvodex.Translation.Core.Business.Services;

public interface ISortProvider<T> where T : ContentModel
{
    IEnumerable<T> SortBy(IEnumerable<T> models, Sort sortBy);
}

/*
 * Sort key and direction; SortDataBinder defaults an unparsed direction to ASC.
 */
using Lanvodex.Translation.Core.Business.Services;

namespace Lanvodex.Translation.Core.Models.Parameters;

public class Sort
{
    public string SortBy { get; set; }

    public OrderDirection OrderBy { get; set; }
}

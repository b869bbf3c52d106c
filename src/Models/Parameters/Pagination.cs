/*
 * Offset and limit from PaginationDataBinder; missing values become 0 and 1000.
 */
namespace Lanvodex.Translation.Core.Models.Parameters;

public class Pagination
{
    public int Offset { get; set; }

    public int Limit { get; set; }
}

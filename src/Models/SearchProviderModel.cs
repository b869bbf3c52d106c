/*
 * Plain settable record of a search provider's key, full name, enabled flag, SortIndex, area and
 * category.
 */
namespace Lanvodex.Translation.Core.Models;

public class SearchProviderModel
{
    public string ProviderKey { get; set; }

    public string FullName { get; set; }

    public bool Enabled { get; set; }

    public int SortIndex { get; set; }

    public string Area { get; set; }

    public string Category { get; set; }
}

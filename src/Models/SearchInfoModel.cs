/*
 * Five independent flags, one per content kind; each stays false until it is set.
 */
namespace Lanvodex.Translation.Core.Models;

public class SearchInfoModel
{
    public bool PageEnabled { get; set; }

    public bool BlockEnabled { get; set; }

    public bool MediaEnabled { get; set; }

    public bool CatalogEnabled { get; set; }

    public bool CustomEnabled { get; set; }
}

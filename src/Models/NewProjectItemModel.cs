/*
 * Carries only an asset id, given as a string.
 */
namespace Lanvodex.Translation.Core.Models;

public class NewProjectItemModel
{
    public string AssetId { get; set; }
}

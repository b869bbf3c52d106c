/*
 * Settable flags for commerce, sites, media translation, custom asset types and asset folders;
 * each is false unless set.
 */
namespace Lanvodex.Translation.Core.Models;

public class FeatureSupport
{
    public bool Commerce { get; set; }

    public bool Sites { get; set; }

    public bool MediaTranslation { get; set; }

    public bool CustomAssetType { get; set; }

    public bool AssetFolder { get; set; }
}

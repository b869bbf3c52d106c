/*
 * Block content service that also returns the asset folder for a given content link.
 */
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Block;

public interface IBlockContentService : IContentService<TreeContentModel>
{
    public TreeContentModel GetAssetFolder(string contentLink);
}

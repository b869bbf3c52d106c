/*
 * Page content service that also returns the asset folder of a content link.
 */
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Page;

public interface IPageContentService : IContentService<PageModel>
{
    TreeContentModel GetAssetFolder(string contentLink);
}

/*
 * Works on TreeContentModel rather than MediaModel, which derives from it; it adds no members.
 */
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Media;

public interface IMediaContentService : IContentService<TreeContentModel>
{
}

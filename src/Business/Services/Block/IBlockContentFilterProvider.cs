/*
 * Marks the content filter provider over TreeContentModel as its own type, adding no members.
 */
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Block;

public interface IBlockContentFilterProvider : IContentFilterProvider<TreeContentModel>
{
}

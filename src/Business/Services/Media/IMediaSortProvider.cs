/*
 * Marks the sort provider over TreeContentModel as its own type, adding no members.
 */
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Media;

public interface IMediaSortProvider : ISortProvider<TreeContentModel>
{
}

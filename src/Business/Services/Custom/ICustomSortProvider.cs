/*
 * Marks the sort provider over TreeContentModel as its own type, adding no members.
 */
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Custom;

public interface ICustomSortProvider : ISortProvider<TreeContentModel>
{
}

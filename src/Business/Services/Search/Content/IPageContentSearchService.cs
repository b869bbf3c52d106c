/*
 * Marks the search content service over PageModel as its own type, adding no members.
 */
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Search.Content;

public interface IPageContentSearchService : ISearchContentService<PageModel>
{
}

/*
 * Marks the content filter provider over PageModel as its own type, adding no members.
 */
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Page;

public interface IPageContentFilterProvider : IContentFilterProvider<PageModel>
{
}

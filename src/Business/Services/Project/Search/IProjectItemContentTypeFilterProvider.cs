/*
 * Marks a filter provider over ProjectItemModel with a nullable ContentModelType argument, adding
 * no members.
 */
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Project.Search;

public interface IProjectItemContentTypeFilterProvider : IFilterProvider<ProjectItemModel, ContentModelType?>
{
}

/*
 * Marks a filter provider over EPiServer Project with a nullable ProjectStatus argument, adding no
 * members.
 */
using EPiServer.DataAbstraction;

namespace Lanvodex.Translation.Core.Business.Services.Project.Search;

public interface IProjectStatusFilterProvider : IFilterProvider<EPiServer.DataAbstraction.Project, ProjectStatus?>
{
}

/*
 * Marks a filter provider over EPiServer Project with a string argument, adding no members.
 */
namespace Lanvodex.Translation.Core.Business.Services.Project.Search;

public interface IProjectNameFilterProvider : IFilterProvider<EPiServer.DataAbstraction.Project, string>
{
}

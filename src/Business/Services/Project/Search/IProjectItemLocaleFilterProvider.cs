/*
 * Marks a filter provider over EPiServer ProjectItem with a string argument, adding no members.
 */
using EPiServer.DataAbstraction;

namespace Lanvodex.Translation.Core.Business.Services.Project.Search;

public interface IProjectItemLocaleFilterProvider : IFilterProvider<ProjectItem, string>
{
}

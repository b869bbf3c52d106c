/*
 * Turns a platform project item into this program's project item model.
 */
using EPiServer.DataAbstraction;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Project;

public interface IProjectItemModelBuilder
{
    ProjectItemModel Build(ProjectItem item);
}

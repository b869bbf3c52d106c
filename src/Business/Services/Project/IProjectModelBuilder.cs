/*
 * Turns a platform project into this program's project model.
 */
using EPiServer.DataAbstraction;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Project;

public interface IProjectModelBuilder
{
    ProjectModel Build(EPiServer.DataAbstraction.Project project);
}

/*
 * Builds a version model from one content version together with a platform project.
 */
using EPiServer.DataAbstraction;
using Lanvodex.Translation.Core.Business.Adapters;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Model.Version;

public interface IVersionModelBuilder
{
    VersionModel Build(IContentVersion contentVersion, EPiServer.DataAbstraction.Project project);
}

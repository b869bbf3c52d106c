/*
 * Flattens one content version and its optional project into a VersionModel. Without a project,
 * the name falls back to a fixed label about primary drafts. The status is stored as the
 * VersionStatus member name, and Id is the version's content link as a string.
 */
using System;
using EPiServer.ServiceLocation;
using Lanvodex.Translation.Core.Business.Adapters;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Model.Version
{
	[ServiceConfiguration(typeof(IVersionModelBuilder), Lifecycle = ServiceInstanceScope.Transient)]
	public class VersionModelBuilder : IVersionModelBuilder
	{
		public VersionModel Build(IContentVersion contentVersion, EPiServer.DataAbstraction.Project project)
		{
			return new VersionModel
			{
				Name = project == null ? "None (use primary drafts)" : project.Name,
				LastModified = contentVersion.Saved,
				Status = Enum.GetName(typeof(EPiServer.Core.VersionStatus), contentVersion.Status),
				MasterVersionId = contentVersion.MasterVersionID,
				Locale = contentVersion.LanguageBranch,
				IsCommonDraft = contentVersion.IsCommonDraft,
				IsMasterLanguageBranch = contentVersion.IsMasterLanguageBranch,
				Id = contentVersion.ContentLink.ToString()
			};
		}
	}
}

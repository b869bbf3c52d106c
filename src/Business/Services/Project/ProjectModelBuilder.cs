/*
 * Maps a project to its API model, copying the name, id and creation time and turning the status
 * enum into its member name string.
 */
using EPiServer.DataAbstraction;
using EPiServer.ServiceLocation;
using Lanvodex.Translation.Core.Models;
using System;

namespace Lanvodex.Translation.Core.Business.Services.Project
{
	[ServiceConfiguration(typeof(IProjectModelBuilder))]
	public class ProjectModelBuilder : IProjectModelBuilder
	{
		public ProjectModel Build(EPiServer.DataAbstraction.Project project) {
			return new ProjectModel {
				Name = project.Name,
				Status = Enum.GetName(typeof(EPiServer.DataAbstraction.ProjectStatus), project.Status),
				Id = project.ID,
				Created = project.Created
			};
		}
	}
}

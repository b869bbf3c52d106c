/*
 * Reads projects and their items. It gets one project by id, a paged project list filtered by name
 * and optional status, one item, or a paged item list filtered by locale, category, asset name and
 * optional kind. AddItem adds an asset by its string id.
 */
using System.Collections.Generic;
using EPiServer.DataAbstraction;
using Lanvodex.Translation.Core.Models;
using Lanvodex.Translation.Core.Models.Parameters;

namespace Lanvodex.Translation.Core.Business.Services.Project;

public interface IProjectContentService
{
    ProjectModel Get(int projectId);
    IEnumerable<ProjectModel> GetList(string name, ProjectStatus? status, Pagination pagination);
    ProjectItemModel GetItem(int projectId, int id);
    IEnumerable<ProjectItemModel> GetItems(int projectId, Pagination pagination, string locale, string category, string assetName, ContentModelType? contentModelType);
    ProjectItemModel AddItem(int projectId, string assetId);
}

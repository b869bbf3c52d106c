/*
 * Plain settable record tying a project id, content id, locale and category to one ContentModel.
 */
namespace Lanvodex.Translation.Core.Models;

public class ProjectItemModel
{
    public int Id { get; set; }

    public int ProjectId { get; set; }

    public string ContentId { get; set; }

    public string Locale { get; set; }

    public string Category { get; set; }

    public ContentModel Item { get; set; }
}

/*
 * Abstract base adding parent id, child and folder flags and content type id to
 * LocalizableContentModel.
 */
namespace Lanvodex.Translation.Core.Models;

public abstract class TreeContentModel : LocalizableContentModel
{
    public string ParentId { get; set; }

    public bool HasChildren { get; set; }

    public int ContentTypeId { get; set; }

    public bool IsFolder { get; set; }
}

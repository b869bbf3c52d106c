/*
 * Tree content model whose ContentModelType is always Folder; it adds no fields.
 */
namespace Lanvodex.Translation.Core.Models;

public class FolderModel : TreeContentModel
{
    public override ContentModelType ContentModelType => ContentModelType.Folder;
}

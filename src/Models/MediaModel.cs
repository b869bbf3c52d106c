/*
 * Tree content model whose ContentModelType is always Media; it adds no fields.
 */
namespace Lanvodex.Translation.Core.Models;

public class MediaModel : TreeContentModel
{
    public override ContentModelType ContentModelType => ContentModelType.Media;
}

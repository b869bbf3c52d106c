/*
 * Tree content model whose ContentModelType is always Block; it adds no fields.
 */
namespace Lanvodex.Translation.Core.Models;

public class BlockModel : TreeContentModel
{
    public override ContentModelType ContentModelType => ContentModelType.Block;
}

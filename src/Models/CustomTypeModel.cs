/*
 * Tree content model whose ContentModelType is always Custom; it adds no fields.
 */
namespace Lanvodex.Translation.Core.Models;

public class CustomTypeModel : TreeContentModel
{
    public override ContentModelType ContentModelType => ContentModelType.Custom;
}

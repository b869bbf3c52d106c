/*
 * Tree content model whose ContentModelType is always Page; it adds no fields.
 */
namespace Lanvodex.Translation.Core.Models;

public class PageModel : TreeContentModel
{
    public override ContentModelType ContentModelType => ContentModelType.Page;
}

/*
 * Tree content model with a display name and a code; its ContentModelType is always Catalog.
 */
namespace Lanvodex.Translation.Core.Models;

public class CatalogModel : TreeContentModel
{
    public string DisplayName { get; set; }

    public string Code { get; set; }

    public override ContentModelType ContentModelType => ContentModelType.Catalog;
}

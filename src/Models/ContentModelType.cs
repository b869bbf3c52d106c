/*
 * Kinds of content model, where Undefined is the zero default.
 */
namespace Lanvodex.Translation.Core.Models;

public enum ContentModelType
{
    Undefined,
    Page,
    Block,
    Catalog,
    Folder,
    Media,
    Custom
}

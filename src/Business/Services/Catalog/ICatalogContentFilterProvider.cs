/*
 * Marks the content filter provider over CatalogModel as its own type, adding no members.
 */
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Catalog;

public interface ICatalogContentFilterProvider : IContentFilterProvider<CatalogModel>
{
}

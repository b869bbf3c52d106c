/*
 * Writes a model's properties onto a content item, with a default content item also supplied.
 */
using EPiServer.Core;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Model.PropertyCollection;

public interface IPropertyCollectionApplier
{
    void Apply(IContent content, ContentModel model, IContent defaultContent);
}

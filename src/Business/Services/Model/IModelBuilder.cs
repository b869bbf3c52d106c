/*
 * Untyped base for model builders. It turns any content item into a ContentModel, building its
 * properties with the given property collection builder, optionally for a specific locale.
 */
using EPiServer.Core;
using Lanvodex.Translation.Core.Business.Services.Model.PropertyCollection;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Model;

public interface IModelBuilder
{
    ContentModel Build(IContent contentData, IPropertyCollectionModelBuilder propertyCollectionModelBuilder);
    ContentModel Build(IContent contentData, IPropertyCollectionModelBuilder propertyCollectionModelBuilder, string locale);
}

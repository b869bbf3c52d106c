/*
 * Typed model builder that produces a TModel from content of type T and a property collection
 * builder, optionally for a locale. Because T is contravariant and TModel covariant, one builder
 * can be used where narrower inputs or wider outputs are expected.
 */
using EPiServer.Core;
using Lanvodex.Translation.Core.Business.Services.Model.PropertyCollection;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Model;

public interface IContentServiceModelBuilder<in T, out TModel> : IModelBuilder
    where T : IContent
    where TModel : ContentModel
{
    TModel Build(T contentData, IPropertyCollectionModelBuilder propertyCollectionModelBuilder);
    TModel Build(T contentData, IPropertyCollectionModelBuilder propertyCollectionModelBuilder, string locale);
}

/*
 * Creates property collection builders for different needs: all properties, the references of one
 * content item, no properties, or localizable properties. It also creates an applier that writes
 * localizable properties back. Wherever xhtmlEditorRender appears, it defaults to false.
 */
using EPiServer.Core;

namespace Lanvodex.Translation.Core.Business.Services.Model.PropertyCollection;

public interface IPropertyCollectionModelBuilderFactory
{
    IPropertyCollectionModelBuilder GetAllProperties(bool xhtmlEditorRender = false);
    IPropertyCollectionModelBuilder GetReferences(ContentReference contentLink, bool xhtmlEditorRender = false);
    IPropertyCollectionModelBuilder NoProperties();
    IPropertyCollectionModelBuilder LocalizablePropertiesModelBuilder(ContentReference contentLink, bool xhtmlEditorRender = false);
    IPropertyCollectionApplier LocalizablePropertiesApplier(ContentReference contentLink, bool xhtmlEditorRender = false);
}

using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer;
using EPiServer.Core;
using EPiServer.Web;
using Lanvodex.Translation.Core.Business.Adapters;
using Lanvodex.Translation.Core.Business.Services.ContentType;
using Lanvodex.Translation.Core.Business.Services.Model.Filter;
using Lanvodex.Translation.Core.Business.Services.Model.Properties.Builder;

namespace Lanvodex.Translation.Core.Business.Services.Model.PropertyCollection.LocalizableProperty
{
    /// <summary>
    /// The updateable builders, first match wins: the name-matched URL builder comes before the
    /// plain string one and the forms list before the custom long string, since the later ones
    /// would match those properties too.
    /// </summary>
    public class LocalizablePropertiesDescription : ILocalizablePropertiesDescription
    {
        private readonly IList<IUpdateablePropertyModelBuilder> builders;
        private readonly Func<IContentTypeService> contentTypeServiceAccessor;
        private readonly int? contentTypeId;

        public LocalizablePropertiesDescription(IContentLoader contentLoader, IContentModelTypeService contentModelTypeService,
            IAdapterFactory adapterFactory, IUrlSegmentGenerator urlSegmentGenerator, IFormsAssemblyProvider formsAssemblyProvider,
            Func<IContentTypeService> contentTypeServiceAccessor, int? contentTypeId, bool xhtmlEditorRender)
        {
            this.contentTypeServiceAccessor = contentTypeServiceAccessor;
            this.contentTypeId = contentTypeId;
            builders = new List<IUpdateablePropertyModelBuilder>
            {
                new UrlModelBuilder(urlSegmentGenerator),
                new StringModelBuilder(),
                new PropertyGenericListModelBuilder(formsAssemblyProvider),
                new CustomLongStringModelBuilder(),
                !xhtmlEditorRender
                    ? new XhtmlStringModelBuilder()
                    : new XhtmlStringEditorRenderingModelBuilder(),
                new ReferenceModelBuilder(contentLoader, contentModelTypeService, adapterFactory),
                new ReferenceListModelBuilder(contentLoader, contentModelTypeService, adapterFactory),
                new ContentAreaModelBuilder(contentLoader, contentModelTypeService, adapterFactory),
                new LinkItemCollectionModelBuilder(),
                new BooleanModelBuilder(),
                new NumberModelBuilder(),
                new FloatNumberModelBuilder(),
                new DateModelBuilder(),
                new StringArrayModelBuilder(),
                new JsonModelBuilder()
            };
        }

        public IUpdateablePropertyModelBuilder GetModelBuilder(PropertyDataType propertyDataType, Type propertyDefinitionType, string propertyName)
        {
            return builders.FirstOrDefault(x => x.Matches(propertyDataType, propertyDefinitionType, propertyName));
        }

        /// <summary>
        /// Decided by the language-specific flag of the content type's fields; the content type
        /// service is fetched only here, when a filter is asked for.
        /// </summary>
        public IPropertyDataFilter Filter =>
            new LocalizableByContentTypeDataFilter(new LocalizablePropertyDataFilter(), contentTypeServiceAccessor(), contentTypeId);
    }
}

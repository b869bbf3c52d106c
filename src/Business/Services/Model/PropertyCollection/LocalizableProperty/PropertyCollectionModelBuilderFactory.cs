/*
 * Hands out the property collection builders and the applier, each built around a new
 * LocalizablePropertiesDescription where one is needed. The xhtmlEditorRender flag is passed to
 * every description and to the reference builder. The content link serves only to find the content
 * type id that the description's filter judges by. IContentTypeService is passed on as a delegate,
 * so each builder fetches it from the service provider when it calls it.
 */
using System;
using EPiServer;
using EPiServer.Core;
using EPiServer.ServiceLocation;
using EPiServer.Web;
using Lanvodex.Translation.Core.Business.Adapters;
using Lanvodex.Translation.Core.Business.Services.ContentType;

namespace Lanvodex.Translation.Core.Business.Services.Model.PropertyCollection.LocalizableProperty
{
    /// <summary>
    /// The content type service is resolved only when a builder first needs it: it depends, through
    /// its model builder, on this factory.
    /// </summary>
    [ServiceConfiguration(typeof(IPropertyCollectionModelBuilderFactory))]
    public class PropertyCollectionModelBuilderFactory : IPropertyCollectionModelBuilderFactory
    {
        private readonly IContentLoader contentLoader;
        private readonly IContentModelTypeService contentModelTypeService;
        private readonly IAdapterFactory adapterFactory;
        private readonly IUrlSegmentGenerator urlSegmentGenerator;
        private readonly IFormsAssemblyProvider formsAssemblyProvider;
        /// <summary>
        /// Used only to fetch IContentTypeService when the delegate is called.
        /// </summary>
        private readonly IServiceProvider serviceProvider;

        public PropertyCollectionModelBuilderFactory(IContentLoader contentLoader, IContentModelTypeService contentModelTypeService,
            IAdapterFactory adapterFactory, IUrlSegmentGenerator urlSegmentGenerator, IFormsAssemblyProvider formsAssemblyProvider,
            IServiceProvider serviceProvider)
        {
            this.contentLoader = contentLoader;
            this.contentModelTypeService = contentModelTypeService;
            this.adapterFactory = adapterFactory;
            this.urlSegmentGenerator = urlSegmentGenerator;
            this.formsAssemblyProvider = formsAssemblyProvider;
            this.serviceProvider = serviceProvider;
        }

        public IPropertyCollectionModelBuilder GetAllProperties(bool xhtmlEditorRender = false)
        {
            // The null link gives a description with no content type id; that does not matter
            // here, because this builder uses only the description's builder list and filters with
            // AllPropertyDataFilter.
            return new AllPropertiesModelBuilder(GetDescription(null, xhtmlEditorRender), contentModelTypeService, adapterFactory, GetContentTypeService);
        }

        public IPropertyCollectionModelBuilder GetReferences(ContentReference contentLink, bool xhtmlEditorRender = false)
        {
            // Builds no description here; the link and flag are passed straight on.
            return new ReferencePropertiesModelBuilder(contentLoader, contentModelTypeService, adapterFactory, contentLink, GetContentTypeService, xhtmlEditorRender);
        }

        /// <summary>
        /// Needs none of the injected services.
        /// </summary>
        public IPropertyCollectionModelBuilder NoProperties()
        {
            return new NoPropertiesModelBuilder();
        }

        public IPropertyCollectionModelBuilder LocalizablePropertiesModelBuilder(ContentReference contentLink, bool xhtmlEditorRender = false)
        {
            // Every call loads the content again in GetDescription to read its content type id.
            return new LocalizablePropertiesModelBuilder(GetDescription(contentLink, xhtmlEditorRender), contentModelTypeService, adapterFactory, GetContentTypeService);
        }

        public IPropertyCollectionApplier LocalizablePropertiesApplier(ContentReference contentLink, bool xhtmlEditorRender = false)
        {
            // Same description as LocalizablePropertiesModelBuilder for the same link and flag, so
            // a property is applied by the same builder that exported it.
            return new LocalizablePropertiesApplier(GetDescription(contentLink, xhtmlEditorRender), contentModelTypeService, adapterFactory);
        }

        /// <summary>
        /// The filter judges properties by the fields of the content's type, so the content is
        /// loaded for its type id; without a link there is no type and no property passes.
        /// </summary>
        private ILocalizablePropertiesDescription GetDescription(ContentReference contentLink, bool xhtmlEditorRender)
        {
            // Only null counts as no link; any other reference, an empty one included, goes to the
            // loader.
            var contentTypeId = contentLink == null ? (int?)null : contentLoader.Get<IContent>(contentLink).ContentTypeID;
            return new LocalizablePropertiesDescription(contentLoader, contentModelTypeService, adapterFactory, urlSegmentGenerator,
                formsAssemblyProvider, GetContentTypeService, contentTypeId, xhtmlEditorRender);
        }

        private IContentTypeService GetContentTypeService()
        {
            // Nothing is cached: each call asks the provider again, and the result is null when
            // the service is not registered.
            return (IContentTypeService)serviceProvider.GetService(typeof(IContentTypeService));
        }
    }
}

/*
 * Builds models for properties that point to other content (content areas, single references and
 * reference lists) and for XHTML strings. It uses a fixed filter instead of one taken from a
 * description. Each call to GetModelBuilder creates a new list of builders and returns the first
 * one that matches, or null. The constructor flag chooses which XHTML builder goes in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lanvodex.Translation.Core.Business.Adapters;
using EPiServer.Core;
using Lanvodex.Translation.Core.Business.Services.Model.Filter;
using Lanvodex.Translation.Core.Business.Services.Model.Properties.Builder;
using EPiServer;

namespace Lanvodex.Translation.Core.Business.Services.Model.PropertyCollection
{
    public class ReferencePropertiesModelBuilder : BasePropertyCollectionModelBuilder
    {
        private readonly IContentLoader contentLoader;
        private readonly IContentModelTypeService contentModelTypeService;
        private readonly IAdapterFactory adapterFactory;
        private readonly ContentReference contentLink;
        /// <summary>
        /// False by default, which selects the plain XHTML string builder; true selects the
        /// editor-rendering variant.
        /// </summary>
        private readonly bool xhtmlEditorRender;

        public ReferencePropertiesModelBuilder(IContentLoader contentLoader, IContentModelTypeService contentModelTypeService,
            IAdapterFactory adapterFactory, ContentReference contentLink, Func<Business.Services.ContentType.IContentTypeService> contentTypeServiceAccessor, bool xhtmlEditorRender = false) : base(contentModelTypeService, adapterFactory, contentTypeServiceAccessor)
        {
            this.contentLoader = contentLoader;
            this.contentModelTypeService = contentModelTypeService;
            this.adapterFactory = adapterFactory;
            this.contentLink = contentLink;
            this.xhtmlEditorRender = xhtmlEditorRender;
        }

        public override IPropertyModelBuilder GetModelBuilder(PropertyDataType propertyDataType, Type propertyDefinitionType, string propertyName)
        {
            // Builders are tried in list order and the first match wins, so
            // ContentAreaModelBuilder takes precedence over the reference builders for any
            // property that several of them match.
            return GetPropertyModelBuilders()
                .FirstOrDefault(x => x.Matches(propertyDataType, propertyDefinitionType, propertyName));
        }

        protected override IPropertyDataFilter GetFilter()
        {
            // A new filter instance is returned on each call.
            return new AllPropertyDataFilter();
        }

        public IEnumerable<IPropertyModelBuilder> GetPropertyModelBuilders()
        {
            // The same loader, type service and adapter factory are shared by the three reference
            // builders; the XHTML builders take no dependencies.
            return new List<IPropertyModelBuilder>
            {
                new ContentAreaModelBuilder(contentLoader, contentModelTypeService, adapterFactory),
                new ReferenceModelBuilder(contentLoader, contentModelTypeService, adapterFactory),
                new ReferenceListModelBuilder(contentLoader, contentModelTypeService, adapterFactory),
                !xhtmlEditorRender
                    ? new XhtmlStringModelBuilder()
                    : new XhtmlStringEditorRenderingModelBuilder()
            };
        }
    }
}

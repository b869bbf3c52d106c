/*
 * Turns a content link, given as text or as a ContentReference, into a reference PropertyModel
 * that carries the content's name, its link and its content model type. The string overload parses
 * the link and hands it to the ContentReference overload. That overload loads the content, asks
 * the adapter factory for the content's original type and maps that type to a ContentModelType.
 * Empty links give null. Links that fail to parse, and content that is not found, are logged and
 * also give null.
 */
using System;
using Lanvodex.Translation.Core.Business.Adapters;
using Lanvodex.Translation.Core.Models;
using EPiServer.Core;
using EPiServer.Logging;
using EPiServer;

namespace Lanvodex.Translation.Core.Business.Services.Model.Properties.Builder
{
    public class BaseReferenceModelBuilder
    {
        private static readonly ILogger logger = LogManager.GetLogger();
        private readonly IContentLoader contentLoader;
        private readonly IContentModelTypeService contentModelTypeService;
        private readonly IAdapterFactory adapterFactory;

        protected BaseReferenceModelBuilder(IContentLoader contentLoader,
            IContentModelTypeService contentModelTypeService, IAdapterFactory adapterFactory)
        {
            this.contentLoader = contentLoader;
            this.contentModelTypeService = contentModelTypeService;
            this.adapterFactory = adapterFactory;
        }

        /// <summary>
        /// Null, empty or whitespace input returns null without logging; only text that
        /// ContentReference cannot parse is logged as an error.
        /// </summary>
        protected PropertyModel GetModel(string name, string contentLink)
        {
            if (string.IsNullOrWhiteSpace(contentLink))
            {
                return null;
            }

            ContentReference contentReference;
            if (ContentReference.TryParse(contentLink, out contentReference))
            {
                return GetModel(name, contentReference);
            }

            logger.Error("Couldn't check content by id=\"" + contentLink + "\"");
            return null;
        }

        protected PropertyModel GetModel(string name, ContentReference contentReference)
        {
            if (ContentReference.IsNullOrEmpty(contentReference))
            {
                return null;
            }

            try
            {
                var content = contentLoader.Get<IContent>(contentReference);
                var contentAdapter = adapterFactory.ObjectAdapter(content);
                // The model type is worked out from the type the adapter reports for the loaded
                // content.
                var contentModelType = contentModelTypeService.GetContentModelType(contentAdapter.GetOriginalType());
                // The property name becomes a bracketed prefix, so name "Logo" and content named
                // "Header" give "[Logo]Header", while a blank name gives just "Header".
                var propertyName = string.IsNullOrWhiteSpace(name) ? string.Empty : $"[{name}]";
                return new PropertyModel(PropertyType.Reference)
                {
                    Name = propertyName + content.Name,
                    Value = contentReference.ToString(),
                    Type = Enum.GetName(typeof(ContentModelType), contentModelType)
                };
            }
            catch (ContentNotFoundException notFoundException)
            {
                // Only ContentNotFoundException is caught here; any other exception from loading
                // or mapping passes to the caller.
                logger.Error($"Content id=\"{contentReference}\" was not found", notFoundException);
            }

            return null;
        }
    }
}

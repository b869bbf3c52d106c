/*
 * Turns platform content types, their property definitions and language branches into the models
 * this program returns. A field model is built from both the content type and one of its property
 * definitions.
 */
using EPiServer.DataAbstraction;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.ContentType;

public interface IContentTypeModelBuilder
{
    ContentTypeModel BuildContentTypeModel(EPiServer.DataAbstraction.ContentType contentType);
    LocaleModel BuildLocaleModel(LanguageBranch languageBranch);
    ContentTypeFieldModel BuildContentTypeFieldModel(EPiServer.DataAbstraction.ContentType contentType, PropertyDefinition propertyDefinition);
}

/*
 * Lists content types, their translatable fields and the enabled locales for a given content model
 * type. Content types must pass the model type's filter. Unless includeUnlocalizeable is set, a
 * type is also kept only when it has built-in, synthetic or localizable properties. A field list
 * puts synthetic properties first, then the type's own fields, then built-in ones.
 */
using System.Collections.Generic;
using System.Linq;
using EPiServer.DataAbstraction;
using EPiServer.Logging;
using EPiServer.ServiceLocation;
using Lanvodex.Translation.Core.Business.Exceptions;
using Lanvodex.Translation.Core.Business.Services.Model;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.ContentType;

[ServiceConfiguration(typeof(IContentTypeService))]
public class ContentTypeService : IContentTypeService
{
    private readonly IContentTypeRepository contentTypeRepository;
    private readonly IContentTypeModelBuilder modelBuilder;
    private readonly ILanguageBranchRepository languageBranchRepository;
    private readonly IContentModelTypeService contentModelTypeService;
    
    public ContentTypeService(IContentTypeRepository contentTypeRepository, IContentTypeModelBuilder modelBuilder, ILanguageBranchRepository languageBranchRepository, IContentModelTypeService contentModelTypeService)
    {
        this.contentTypeRepository = contentTypeRepository;
        this.modelBuilder = modelBuilder;
        this.languageBranchRepository = languageBranchRepository;
        this.contentModelTypeService = contentModelTypeService;
    }

    public IEnumerable<ContentTypeModel> ListContentTypes(ContentModelType contentModelType, bool includeUnlocalizeable = false)
    {
        var contentTypeFilter = contentModelTypeService.GetContentTypeFilter(contentModelType);
        // The query is lazy, so filtering and model building run only when the caller enumerates
        // the result.
        return contentTypeRepository.List()
            .Where(contentType => contentTypeFilter.Invoke(contentType.ModelType))
            .Where(IsLocalizable)
            .Select(modelBuilder.BuildContentTypeModel);

        bool IsLocalizable(EPiServer.DataAbstraction.ContentType contentType)
        {
            if (includeUnlocalizeable)
            {
                return true;
            }

            var modelType = contentModelTypeService.GetContentModelType(contentType.ModelType);
            // Each property definition is cloned before the localizability test, so the test works
            // on writable copies rather than on the loaded definitions.
            return LocalizationHelper.GetBuildInProperties(modelType).Any() ||
                   LocalizationHelper.GetSyntheticProperties(modelType).Any() ||
                   (contentType.PropertyDefinitions != null &&
                   contentType.PropertyDefinitions
                       .Any(propertyDefinition =>
                           LocalizationHelper.IsLocalizable(modelType, propertyDefinition.CreateWritableClone())));
        }
    }

    public IEnumerable<ContentTypeFieldModel> ListContentTypeFields(int id, bool showAll = false)
    {
        // An unknown id throws ContentNotFoundException rather than returning an empty list.
        var contentType = contentTypeRepository.Load(id);
        if (contentType == null)
            throw new ContentNotFoundException($"Content type id=\"{id}\" was not found");
        var contentModelType = contentModelTypeService.GetContentModelType(contentType.ModelType);
        Logger.Debug($"Found contentModelType=\"{contentModelType}\" for contentTypeId=\"{id}\"");
        // Definitions are cloned first because IsLocalizableField may set LanguageSpecific on
        // block fields. With showAll every field is kept, but the localizability check still runs
        // first because it sits on the left of the ||, so block flags are still updated.
        var contentProperties = contentType.PropertyDefinitions
            .Select(propertyDefinition => propertyDefinition.CreateWritableClone())
            .Where(propertyDefinition => IsLocalizableField(contentModelType, propertyDefinition) || showAll);

        return LocalizationHelper.GetSyntheticProperties(contentModelType)
            .Concat(contentProperties.Select((prop) => modelBuilder.BuildContentTypeFieldModel(contentType, prop)))
            .Concat(LocalizationHelper.GetBuildInProperties(contentModelType));
    }

    public IEnumerable<LocaleModel> ListLocales()
    {
        // Only enabled language branches become locales.
        return languageBranchRepository.ListEnabled().Select(modelBuilder.BuildLocaleModel);
    }

    // This method checks if BlockTypeProperty is localizable and set the property LanguageSpecific accordingly.
    private bool IsLocalizableField(ContentModelType contentModelType, PropertyDefinition propertyDefinition)
    {
        if (propertyDefinition.Type is not BlockPropertyDefinitionType)
        {
            return LocalizationHelper.IsLocalizable(contentModelType, propertyDefinition);
        }
        // A missing block type id, block type or definition list makes the field non-localizable
        // and leaves LanguageSpecific unchanged. Otherwise the clone's flag is overwritten, so the
        // field model built from it shows whether the block has any language-specific property.
        var contentTypeId = ContentTypeModelBuilder.GetNestedBlockContentTypeId(propertyDefinition, contentTypeRepository);
        if (!contentTypeId.HasValue)
        {
            return false;
        }
        var blockContentType = contentTypeRepository.Load(contentTypeId.Value);
        if (blockContentType == null || blockContentType.PropertyDefinitions == null)
        {
            return false;
        }
        var isLocalizable = blockContentType.PropertyDefinitions.Any(pd => pd.LanguageSpecific);
        propertyDefinition.LanguageSpecific = isLocalizable;
        return isLocalizable;
    }

    private static readonly ILogger Logger = LogManager.GetLogger();
}

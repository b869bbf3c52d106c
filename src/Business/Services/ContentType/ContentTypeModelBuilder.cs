/*
 * Maps content-type metadata from the CMS into API models: content types, language branches and
 * single property fields. A field model combines the property definition with reflection over the
 * model class to find StringLength limits. It also looks up the property type through a property
 * collection model builder, which the constructor obtains once with GetAllProperties(false).
 * GetNestedBlockContentTypeId is public and static so other services can resolve a block
 * property's content type id against the same repository.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.ServiceLocation;
using Microsoft.Extensions.DependencyInjection;
using Lanvodex.Translation.Core.Business.Adapters;
using Lanvodex.Translation.Core.Business.Services.Model.PropertyCollection;
using Lanvodex.Translation.Core.Business.Services.Model.Properties;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.ContentType;

[ServiceConfiguration(typeof(IContentTypeModelBuilder))]
public class ContentTypeModelBuilder : IContentTypeModelBuilder
{
    private readonly IAdapterFactory adapterFactory;
    private readonly IPropertyCollectionModelBuilder propertyCollectionModelBuilder;
    private readonly IContentTypeRepository contentTypeRepository;

    public ContentTypeModelBuilder(
        IAdapterFactory adapterFactory,
        IPropertyCollectionModelBuilderFactory propertyCollectionModelBuilderFactory,
        IContentTypeRepository contentTypeRepository)
    {
        this.adapterFactory = adapterFactory;
        propertyCollectionModelBuilder = propertyCollectionModelBuilderFactory.GetAllProperties(false);
        this.contentTypeRepository = contentTypeRepository;
    }

    public ContentTypeModel BuildContentTypeModel(EPiServer.DataAbstraction.ContentType contentType)
    {
        // A type without a model class falls back to its name. When a group is set it prefixes the
        // label, for example "[Commerce] Product".
        var type = contentType.ModelType?.FullName ?? contentType.Name;

        var name = contentType.DisplayName ?? contentType.Name;
        var fullName = string.IsNullOrWhiteSpace(contentType.GroupName)
            ? name
            : $"[{contentType.GroupName}] {name}";

        // The image is null when the adapter finds no image URL attribute on the type.
        var image = adapterFactory.ContentTypeAdapter(contentType)
            .GetImageUrlAttribute()?.Path;

        return new ContentTypeModel(type, fullName, contentType.ID, image);
    }

    public LocaleModel BuildLocaleModel(LanguageBranch languageBranch)
    {
        return new LocaleModel
        {
            LocaleId = languageBranch.LanguageID,
            Name = languageBranch.Name
        };
    }

    public ContentTypeFieldModel BuildContentTypeFieldModel(
        EPiServer.DataAbstraction.ContentType contentType,
        PropertyDefinition propertyDefinition)
    {
        var lengthLimits =
            GetStringLengthLimits(contentType.ModelType, propertyDefinition.Name);
        var propertyType = GePropertyType(propertyDefinition);

        // MaxLength prefers the model's StringLength attribute. Without one, string properties
        // default to 255 and other types get no limit. ContentTypeId is set only for block
        // properties.
        return new ContentTypeFieldModel
        {
            Name = propertyDefinition.Name,
            HelpText = propertyDefinition.HelpText,
            Mandatory = propertyDefinition.Required,
            DataType = propertyDefinition.Type.Name,
            Type = propertyType,
            DefinitionType = propertyDefinition.Type.DefinitionType.FullName,
            MaxLength = lengthLimits?.MaximumLength ??
                        (propertyDefinition.Type.DataType == PropertyDataType.String ? 255 : (int?)null),
            MinLength = lengthLimits?.MinimumLength,
            Label = propertyDefinition.EditCaption,
            LanguageSpecific = propertyDefinition.LanguageSpecific,
            ReadOnly = propertyDefinition.IsReadOnly,
            ContentTypeId = GetNestedBlockContentTypeId(propertyDefinition, contentTypeRepository)
        };
    }

    public static int? GetNestedBlockContentTypeId(
        PropertyDefinition propertyDefinition,
        IContentTypeRepository contentTypeRepository)
    {
        // Returns null unless the property is a block typed with a known block type. The id is
        // then looked up by the block type's GUID, and it is null if the repository has no such
        // type.
        if (propertyDefinition.Type.DataType != PropertyDataType.Block ||
            propertyDefinition.Type is not BlockPropertyDefinitionType blockPropertyDefinitionType ||
            blockPropertyDefinitionType.BlockType == null)
        {
            return null;
        }

        var blockTypeGuid = blockPropertyDefinitionType.BlockType.GUID;
        
        return contentTypeRepository.Load(blockTypeGuid)?.ID;
    }

    private static StringLengthAttribute GetStringLengthLimits(Type type, string propertyName)
    {
        if (type == null)
        {
            return null;
        }

        // Names match with an ordinal, case-sensitive comparison, and the first public property
        // with that name is used. StringLength attributes inherited from base declarations also
        // count.
        var propertyInfo = type.GetProperties()
            .Where(x => string.Equals(x.Name, propertyName))
            .FirstOrDefault();

        return propertyInfo?.GetCustomAttributes(typeof(StringLengthAttribute), true)
               .FirstOrDefault() as StringLengthAttribute;
    }

    private PropertyType GePropertyType(PropertyDefinition definition)
    {
        // Block properties are reported as nested content without consulting the builder. Other
        // types use the matching property model builder, or Unknown when none is found for the
        // data type, definition type and name.
        if (definition.Type.DataType == PropertyDataType.Block)
        {
            return PropertyType.NestedContent;
        }

        var modelBuilder = propertyCollectionModelBuilder.GetModelBuilder(definition.Type.DataType,
            definition.Type.DefinitionType,
            definition.Name);

        return modelBuilder?.GetPropertyType() ?? PropertyType.Unknown;
    }
}

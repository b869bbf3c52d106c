/*
 * Turns one catalog content item into a CatalogModel for the translation API. All four Build entry
 * points feed into BuildModelImpl: two are typed to CatalogModel and two to the ContentModel base,
 * and they differ only in whether a locale is passed. BuildModelImpl clones the content to get
 * writable, localizable and versionable views, then collects the property models. When the link is
 * not version-specific, it takes status and save time from the common draft. It reads the catalog
 * Code and DisplayName by reflection against the entry and node types that the catalog assembly
 * provider supplies.
 */
using System;
using System.Linq;
using EPiServer;
using EPiServer.Core;
using EPiServer.Data;
using EPiServer.Data.Entity;
using EPiServer.DataAbstraction;
using EPiServer.ServiceLocation;
using Lanvodex.Translation.Core.Business.Adapters;
using Lanvodex.Translation.Core.Business.Exceptions;
using Lanvodex.Translation.Core.Business.Services.Model;
using Lanvodex.Translation.Core.Business.Services.Model.PropertyCollection;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Catalog;

[ServiceConfiguration(typeof(ICatalogContentModelBuilder))]
public class CatalogContentModelBuilder : ICatalogContentModelBuilder
{
    private readonly IAdapterFactory adapterFactory;
    private readonly IContentLoader contentLoader;
    private readonly IPropertyCollectionModelBuilderFactory propertyCollectionModelBuilderFactory;
    private readonly ICatalogAssemblyProvider catalogAssemblyProvider;
    private readonly IContentVersionRepository contentVersionRepository;

    public CatalogContentModelBuilder(IAdapterFactory adapterFactory, 
        IContentLoader contentLoader, 
        IPropertyCollectionModelBuilderFactory propertyCollectionModelBuilderFactory,
        ICatalogAssemblyProvider catalogAssemblyProvider, 
        IContentVersionRepository contentVersionRepository)
    {
        this.adapterFactory = adapterFactory;
        this.contentLoader = contentLoader;
        this.propertyCollectionModelBuilderFactory = propertyCollectionModelBuilderFactory;
        this.catalogAssemblyProvider = catalogAssemblyProvider;
        this.contentVersionRepository = contentVersionRepository;
    }

    CatalogModel IContentServiceModelBuilder<IContent, CatalogModel>.Build(IContent content, IPropertyCollectionModelBuilder propertyCollectionModelBuilder)
    {
        return BuildModelImpl(content, propertyCollectionModelBuilder, null);
    }

    CatalogModel IContentServiceModelBuilder<IContent, CatalogModel>.Build(IContent content, IPropertyCollectionModelBuilder propertyCollectionModelBuilder,
        string locale)
    {
        return BuildModelImpl(content, propertyCollectionModelBuilder, locale);
    }
    
    ContentModel IModelBuilder.Build(IContent contentData, IPropertyCollectionModelBuilder propertyCollectionModelBuilder)
    {
        return BuildModelImpl(contentData, propertyCollectionModelBuilder, null);
    }
    
    ContentModel IModelBuilder.Build(IContent contentData, IPropertyCollectionModelBuilder propertyCollectionModelBuilder,
        string locale)
    {
        return BuildModelImpl(contentData, propertyCollectionModelBuilder, locale);
    }

    private CatalogModel BuildModelImpl(IContent content, IPropertyCollectionModelBuilder propertyCollectionModelBuilder, string locale)
    {
        if (content == null)
        {
            return null;
        }

        // All three views come from clones of the same content. If any cast yields null,
        // ContentIsNotWritableException is thrown rather than returning a partial model.
        var writableContent = (content as IReadOnly)?.CreateWritableClone() as IContent;
        var localizable = (content as IReadOnly<ILocalizable>)?.CreateWritableClone();
        var versionable = (content as IReadOnly<IVersionable>)?.CreateWritableClone();
        
        if (writableContent == null || localizable == null || versionable == null)
        {
            throw new ContentIsNotWritableException(content);
        }
        
        var objectAdapter = adapterFactory.ObjectAdapter(writableContent);

        var propertyModels = propertyCollectionModelBuilder.BuildAllPropertyModels(ContentModelType.Catalog, writableContent);

        var entryContentBaseType = catalogAssemblyProvider.GetEntryContentBaseType();
        var nodeContentType = catalogAssemblyProvider.GetNodeContentType();

        var contentRef = content.ContentLink;
        // A link that carries a work id differs from its versionless form (for example 12_34
        // versus 12), and that marks the content as a specific version.
        var isVersion = contentRef.ToReferenceWithoutVersion() != contentRef;
        var versionStatus = versionable.Status;
        var saved = (writableContent as IChangeTrackable)?.Saved;
        // For a versionless link, the common draft for the locale, when one is found, supplies the
        // status and saved time, so the model reports the draft's state. A null draft keeps the
        // loaded content's own values.
        if (!isVersion)
        {
            var versionContentObject = contentVersionRepository.LoadCommonDraft(content.ContentLink, locale);
            versionStatus = versionContentObject?.Status ?? versionStatus;
            saved = versionContentObject?.Saved ?? saved;
        }

        var currentLocale = localizable.Language?.Name;
        // A blank language name is turned into null, which leaves the model without a locale and
        // therefore never localizable.
        if (string.IsNullOrWhiteSpace(currentLocale))
        {
            currentLocale = null;
        }
        
        var localizablePropertyModelBuilder =
            propertyCollectionModelBuilderFactory.LocalizablePropertiesModelBuilder(writableContent.ContentLink,
                false);
        // The item counts as localizable only when it has a locale and at least one natural
        // localizable property. Otherwise it is reported as a folder.
        var isLocalizable = currentLocale != null && localizablePropertyModelBuilder.BuildNaturalPropertyModels(ContentModelType.Catalog, writableContent).Any();

        // HasChildren loads children with loader options resolved from the requested locale, not
        // from currentLocale. Locales is empty when the content lists no existing languages.
        return new CatalogModel
        {
            Name = writableContent.Name,
            Type = objectAdapter.GetOriginalType().FullName,
            Locale = currentLocale,
            Properties = propertyModels,
            Id = writableContent.ContentLink.ToString(),
            ParentId = writableContent.ParentLink?.ToString(),
            Locales = localizable.ExistingLanguages?.Select(lang => lang.Name) ?? Enumerable.Empty<string>(),
            HasChildren = contentLoader.GetChildren<IContent>(writableContent.ContentLink, ModelBuilderHelper.ResolveLoaderOptions(locale)).Any(),
            ContentTypeId = writableContent.ContentTypeID,
            IsFolder = !isLocalizable,
            IsLocalizable = isLocalizable,
            Status = versionStatus,
            StartPublish = versionable.StartPublish,
            StopPublish = versionable.StopPublish,
            IsPendingPublish = versionable.IsPendingPublish,
            DisplayName = GetDisplayName(writableContent, entryContentBaseType) ?? GetDisplayName(writableContent, nodeContentType),
            Code = GetCode(writableContent, entryContentBaseType) ?? GetCode(writableContent, nodeContentType),
            LastModified = saved
        };
    }

    private static string GetCode(IContent content, Type contentType)
    {
        // The property is read only when the content is an instance of the given type. A null from
        // the entry type falls back to the node type in the model initializer.
        if (!contentType.IsInstanceOfType(content))
        {
            return null;
        }

        return contentType?.GetProperty("Code")?.GetValue(content)?.ToString();
    }

    private static string GetDisplayName(IContent content, Type contentType)
    {
        if (!contentType.IsInstanceOfType(content))
        {
            return null;
        }

        return contentType?.GetProperty("DisplayName")?.GetValue(content)?.ToString();
    }
}

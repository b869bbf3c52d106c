/*
 * Decides which content properties take part in translation, and supplies per-model-type lists of
 * extra properties. A property counts as localizable when its data type is in a fixed set and it
 * is either flagged language-specific and writable or listed in the built-in table for its model
 * type. The built-in table matches names case-insensitively, and only Page has entries. The
 * synthetic table holds name-like fields that are read and written through delegates, falling back
 * to a default content's value when the incoming value is null.
 */
using EPiServer.Core;
using EPiServer.DataAbstraction;
using Lanvodex.Translation.Core.Business.Services.Model.Properties;
using Lanvodex.Translation.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Lanvodex.Translation.Core.Business;

public static class LocalizationHelper
{
    /// <summary>
    /// A new set is built on every access; the types listed here are the only data types that
    /// either IsLocalizable overload accepts.
    /// </summary>
    private static ISet<PropertyDataType> LocalizablePropertyTypes
    {
        get
        {
            return new HashSet<PropertyDataType>() { PropertyDataType.String, PropertyDataType.LongString, PropertyDataType.Block, PropertyDataType.Form, PropertyDataType.ContentReference, PropertyDataType.PageReference, PropertyDataType.Boolean, PropertyDataType.Date, PropertyDataType.FloatNumber, PropertyDataType.Number, PropertyDataType.Json };
        }
    }

    /// <summary>
    /// The data type must pass first; then either the flags or the built-in table can admit the
    /// property. For example, a read-only String property named "pageurlsegment" on a Page fails
    /// the flag check but still counts, because the built-in lookup ignores case.
    /// </summary>
    public static bool IsLocalizable(ContentModelType contentModelType, PropertyData pd)
    {
        return LocalizablePropertyTypes.Contains(pd.Type)
             && (IsPropertyDataFlaggedAsLocalizable(pd) || IsBuiltInProperty(contentModelType, pd.Name)); // Built-in properties are always localizable
    }

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, this reads as (writable and language-specific) or
    /// built-in. Unlike the PropertyData overload, there is no metadata check here; only the
    /// definition's own flags are used.
    /// </summary>
    public static bool IsLocalizable(ContentModelType contentModelType, PropertyDefinition propertyDefinition)
    {
        return LocalizablePropertyTypes.Contains(propertyDefinition.Type.DataType)
            && (!propertyDefinition.IsReadOnly && propertyDefinition.LanguageSpecific
                 || IsBuiltInProperty(contentModelType, propertyDefinition.Name)); // Built-in properties are always localizable
    }

    /// <summary>
    /// All three must hold, so any metadata, read-only or shared-across-languages property is
    /// rejected.
    /// </summary>
    public static bool IsPropertyDataFlaggedAsLocalizable(PropertyData pd)
    {
        return !pd.IsMetaData && !pd.IsReadOnly && pd.IsLanguageSpecific;
    }

    /// <summary>
    /// Returns an empty sequence for any model type without an entry, which is every type except
    /// Page.
    /// </summary>
    public static IEnumerable<BuildInProperty> GetBuildInProperties(ContentModelType contentModelType)
    {
        if (builtInProperties.TryGetValue(contentModelType, out var propertyDictionary))
        {
            return propertyDictionary.Values;
        }

        return Enumerable.Empty<BuildInProperty>();
    }

    /// <summary>
    /// Model types missing from the table yield an empty sequence rather than null.
    /// </summary>
    public static IEnumerable<SyntheticProperty> GetSyntheticProperties(ContentModelType contentModelType)
    {
        if (syntheticProperties.TryGetValue(contentModelType, out var propertyList))
        {
            return propertyList;
        }

        return Enumerable.Empty<SyntheticProperty>();
    }

    // Synthetic properties for name
    private static readonly IReadOnlyDictionary<ContentModelType, IList<SyntheticProperty>> syntheticProperties = new Dictionary<ContentModelType, IList<SyntheticProperty>>
    {
        [ContentModelType.Page] = new List<SyntheticProperty>
        {
            new SyntheticProperty()
            {
                // SetValueFunc stores val.ToString() when val is non-null. Otherwise it copies the
                // default content's Name, or null if there is no default content. For example, a
                // null val with a default named "Home" sets Name to "Home".
                Name = "episerverEntryName",
                DataType =  "String",
                Type = PropertyType.String,
                MaxLength = 255,
                ReadOnly = false,
                Label = "Name",
                LanguageSpecific = true,
                Mandatory = true,
                GetValueFunc = content => content.Name,
                SetValueFunc = (content, val, defaultContent) => content.Name = val?.ToString() ?? defaultContent?.Name
            }
        },
        [ContentModelType.Block] = new List<SyntheticProperty>
        {
            new SyntheticProperty()
            {
                // Same name handling as the Page entry.
                Name = "episerverEntryName",
                DataType =  "String",
                Type = PropertyType.String,
                MaxLength = 255,
                ReadOnly = false,
                Label = "Name",
                LanguageSpecific = true,
                Mandatory = true,
                GetValueFunc = content => content.Name,
                SetValueFunc = (content, val, defaultContent) => content.Name = val?.ToString() ?? defaultContent?.Name
            }
        },
        [ContentModelType.Catalog] = new List<SyntheticProperty>
        {
            new SyntheticProperty()
            {
                // Same name handling as the Page entry.
                Name = "episerverEntryName",
                DataType =  "String",
                Type = PropertyType.String,
                MaxLength = 255,
                ReadOnly = false,
                Label = "Name",
                LanguageSpecific = true,
                Mandatory = true,
                GetValueFunc = content => content.Name,
                SetValueFunc = (content, val, defaultContent) => content.Name = val?.ToString() ?? defaultContent?.Name
            }
        },
        [ContentModelType.Media] = new List<SyntheticProperty>
        {
            new SyntheticProperty()
            {
                // Media is the only type with two synthetic entries. The second one, RouteSegment,
                // casts with "as" and so expects both the content and the default content to be
                // MediaData.
                Name = "episerverEntryName",
                DataType =  "String",
                Type = PropertyType.String,
                MaxLength = 255,
                ReadOnly = false,
                Label = "Name",
                LanguageSpecific = true,
                Mandatory = true,
                GetValueFunc = content => content.Name,
                SetValueFunc = (content, val, defaultContent) => content.Name = val?.ToString() ?? defaultContent?.Name
            },
            new SyntheticProperty()
            {
                Name = "RouteSegment",
                DataType =  "String",
                Type = PropertyType.String,
                MaxLength = 255,
                ReadOnly = false,
                Label = "Name in URL",
                LanguageSpecific = true,
                Mandatory = true,
                GetValueFunc = content => (content as MediaData).RouteSegment,
                SetValueFunc = (content, val, defaultContent) => (content as MediaData).RouteSegment = val?.ToString() ?? (defaultContent as MediaData)?.RouteSegment
            }
        },
        [ContentModelType.Custom] = new List<SyntheticProperty>
        {
            new SyntheticProperty()
            {
                // Same name handling as the Page entry.
                Name = "episerverEntryName",
                DataType =  "String",
                Type = PropertyType.String,
                MaxLength = 255,
                ReadOnly = false,
                Label = "Name",
                LanguageSpecific = true,
                Mandatory = true,
                GetValueFunc = content => content.Name,
                SetValueFunc = (content, val, defaultContent) => content.Name = val?.ToString() ?? defaultContent?.Name
            }
        }
    };

    // Built-in properties
    private static readonly IReadOnlyDictionary<ContentModelType, IReadOnlyDictionary<string, BuildInProperty>> builtInProperties = new Dictionary<ContentModelType, IReadOnlyDictionary<string, BuildInProperty>>()
    {
        [ContentModelType.Page] = new Dictionary<string, BuildInProperty>
        {
            ["PageExternalURL"] =
                new BuildInProperty
                {
                    Name = "PageExternalURL",
                    DataType = "String",
                    Type = PropertyType.String,
                    MaxLength = 255,
                    ReadOnly = false,
                    Label = "Simple address",
                    LanguageSpecific = true,
                    Mandatory = false,
                },
            ["PageURLSegment"] =
                new BuildInProperty
                {
                    Name = "PageURLSegment",
                    DataType = "String",
                    Type = PropertyType.String,
                    MaxLength = 255,
                    ReadOnly = false,
                    Label = "Name in URL",
                    LanguageSpecific = true,
                    Mandatory = false,
                }
        }.ToDictionary(x => x.Key, x => x.Value, StringComparer.InvariantCultureIgnoreCase)
    };

    /// <summary>
    /// The match is case-insensitive because each inner dictionary is rebuilt with
    /// InvariantCultureIgnoreCase. It is false when the model type has no entry at all.
    /// </summary>
    private static bool IsBuiltInProperty(ContentModelType contentModelType, string name)
    {
        return builtInProperties.TryGetValue(contentModelType, out var propertyDictionary) && propertyDictionary.ContainsKey(name);
    }
}

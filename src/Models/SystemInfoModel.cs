/*
 * Bundles site URL, locales, search flags, host details, site list and feature support, all fixed
 * by the constructor, plus four version strings that callers set afterwards.
 */
using System.Collections.Generic;

namespace Lanvodex.Translation.Core.Models;

public class SystemInfoModel
{
    public SystemInfoModel(string siteUrl, string defaultLocale, IEnumerable<LocaleRootUrlModel> locales, SearchInfoModel search,
        string? hostName, string? hostUrl, IEnumerable<SiteDefinitionModel> sites, FeatureSupport features)
    {
        // Values are stored as given, with no null checks; only HostName and HostUrl are declared
        // nullable.
        SiteUrl = siteUrl;
        DefaultLocale = defaultLocale;
        Locales = locales;
        Search = search;
        HostName = hostName;
        HostUrl = hostUrl;
        Sites = sites;
        Features = features;
    }

    public string SiteUrl { get; }

    public string DefaultLocale { get; }

    public IEnumerable<LocaleRootUrlModel> Locales { get; }

    public SearchInfoModel Search { get; }

    public string? HostName { get; }

    public string? HostUrl { get; }

    public IEnumerable<SiteDefinitionModel> Sites { get; }

    public FeatureSupport Features { get; }

    /// <summary>
    /// The version strings are not constructor arguments, so they stay null until a caller assigns
    /// them.
    /// </summary>
    public string Version { get; set; }

    public string EPiServerVersion { get; set; }

    public string? EPiServerCommerceVersion { get; set; }

    public string FrameworkVersion { get; set; }
}

/*
 * Reports system information for a request, the search provider for each content kind, all search
 * providers, site definitions and feature support. Each per-kind search provider getter may return
 * null.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Http;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.SystemInfo;

public interface ISystemInfoService
{
    SystemInfoModel GetInfo(HttpRequest request);
    SearchProviderModel? GetPageSearchProvider();
    SearchProviderModel? GetBlockSearchProvider();
    SearchProviderModel? GetMediaSearchProvider();
    SearchProviderModel? GetCatalogSearchProvider();
    SearchProviderModel? GetCustomSearchProvider();
    IEnumerable<SearchProviderModel> GetSearchProviders();
    IEnumerable<SiteDefinitionModel> GetSiteDefinitions();
    FeatureSupport GetFeatures();
}

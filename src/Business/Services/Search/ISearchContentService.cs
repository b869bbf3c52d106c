/*
 * Search over one kind of localizable content, optionally limited to a site. Paged results come
 * either as search result models or as content models of type T. GetProvider returns the provider
 * used.
 */
using System;
using System.Collections.Generic;
using EPiServer.Shell.Search;
using Lanvodex.Translation.Core.Models;
using Lanvodex.Translation.Core.Models.Parameters;

namespace Lanvodex.Translation.Core.Business.Services.Search;

public interface ISearchContentService<T> where T : LocalizableContentModel
{
    IEnumerable<SearchResultModel> SearchDetails(string term, string locale, Guid? siteId, Pagination pagination);
    IEnumerable<T> Search(string term, string locale, Guid? siteId, Pagination pagination);
    SearchProviderPair GetProvider();
}

/*
 * Maps platform search providers and search results into this program's models.
 */
using EPiServer.Shell.Search;
using Lanvodex.Translation.Core.Models;

namespace Lanvodex.Translation.Core.Business.Services.Search;

public interface ISearchProviderModelBuilder
{
    SearchProviderModel Build(SearchProviderPair searchProvider);
    SearchResultModel Build(SearchResult result);
}

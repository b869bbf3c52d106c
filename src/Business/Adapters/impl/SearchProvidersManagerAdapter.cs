/*
 * Lists provider pairs from the platform search provider manager.
 */
using System.Collections.Generic;
using System.Linq;
using EPiServer.Shell.Search;

namespace Lanvodex.Translation.Core.Business.Adapters.impl;

internal class SearchProvidersManagerAdapter(ISearchProviderManager searchProvidersManager) : ISearchProvidersManagerAdapter
{
    public IEnumerable<SearchProviderPair> GetProviderPairs()
    {
        // A null result from the manager becomes an empty sequence, so callers can enumerate
        // without a null check.
        return searchProvidersManager.GetProviderPairs() ?? Enumerable.Empty<SearchProviderPair>();
    }
}

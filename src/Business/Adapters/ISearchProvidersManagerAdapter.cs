/*
 * Lists the registered search providers as provider pairs.
 */
using System.Collections.Generic;
using EPiServer.Shell.Search;

namespace Lanvodex.Translation.Core.Business.Adapters;

public interface ISearchProvidersManagerAdapter
{
    IEnumerable<SearchProviderPair> GetProviderPairs();
}

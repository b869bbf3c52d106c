/*
 * Lists content versions from the platform repository and wraps each one through the adapter
 * factory's ContentVersion method. The repository is queried when List is called. Each version is
 * wrapped only as the result is enumerated, and enumerating again wraps again.
 */
using System.Collections.Generic;
using System.Linq;
using EPiServer.Core;

namespace Lanvodex.Translation.Core.Business.Adapters.impl;

internal class ContentVersionRepositoryAdapter(
    EPiServer.Core.IContentVersionRepository contentVersionRepository,
    IAdapterFactory adapterFactory
)
    : IContentVersionRepositoryAdapter
{
    public IEnumerable<IContentVersion> List(ContentReference contentReference)
    {
        return contentVersionRepository.List(contentReference).Select(adapterFactory.ContentVersion);
    }

    public IEnumerable<IContentVersion> List(ContentReference contentReference, string locale)
    {
        return contentVersionRepository.List(contentReference, locale).Select(adapterFactory.ContentVersion);
    }
}

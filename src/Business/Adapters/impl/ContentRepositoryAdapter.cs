/*
 * Hands language-branch creation to the wrapped content repository, keeping the generic type. It
 * adds no checks, so it returns the repository's result as is.
 */
using EPiServer;
using EPiServer.Core;

namespace Lanvodex.Translation.Core.Business.Adapters.impl;

public class ContentRepositoryAdapter(IContentRepository contentRepository)
    : IContentRepositoryAdapter
{
    public T CreateLanguageBranch<T>(ContentReference contentLink, ILanguageSelector languageSelector)
        where T : IContentData
    {
        return contentRepository.CreateLanguageBranch<T>(contentLink, languageSelector);
    }
}

/*
 * Creates a new language branch of existing content, typed as the requested content data.
 */
using EPiServer.Core;

namespace Lanvodex.Translation.Core.Business.Adapters;

public interface IContentRepositoryAdapter
{
    T CreateLanguageBranch<T>(ContentReference contentLink, ILanguageSelector languageSelector)
        where T : IContentData;
}

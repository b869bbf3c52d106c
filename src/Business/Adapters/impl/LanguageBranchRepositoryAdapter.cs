/*
 * Forwards culture-name lookups to the platform language branch repository and returns its result
 * unchanged.
 */
using EPiServer.DataAbstraction;

namespace Lanvodex.Translation.Core.Business.Adapters.impl;

public class LanguageBranchRepositoryAdapter(ILanguageBranchRepository languageBranchRepository)
    : ILanguageBranchRepositoryAdapter
{
    public LanguageBranch Load(string cultureName)
    {
        return languageBranchRepository.Load(cultureName);
    }
}

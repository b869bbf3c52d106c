/*
 * Loads the language branch definition for a culture name.
 */
using EPiServer.DataAbstraction;

namespace Lanvodex.Translation.Core.Business.Adapters;

public interface ILanguageBranchRepositoryAdapter
{
    LanguageBranch Load(string cultureName);
}

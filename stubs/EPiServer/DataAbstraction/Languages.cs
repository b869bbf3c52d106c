// Stand-in for EPiServer.DataAbstraction languages: LanguageBranch and ILanguageBranchRepository.
using System.Globalization;

namespace EPiServer.DataAbstraction
{
    public class LanguageBranch(CultureInfo culture, string name, bool enabled)
    {
        public string LanguageID => Culture.Name;
        public string Name { get; } = name ?? culture.NativeName;
        public CultureInfo Culture { get; } = culture;
        public bool Enabled { get; } = enabled;
    }

    public interface ILanguageBranchRepository
    {
        IList<LanguageBranch> ListEnabled();
        LanguageBranch Load(string languageId);
        LanguageBranch LoadFirstEnabledBranch();
    }
}

// Stand-in for EPiServer.DataAbstraction languages: LanguageBranch and ILanguageBranchRepository.
using System.Globalization;

namespace EPiServer.DataAbstraction
{
    public class LanguageBranch
    {
        public LanguageBranch(CultureInfo culture, string name, bool enabled, int sortIndex)
        {
            Culture = culture;
            Name = name ?? culture.NativeName;
            Enabled = enabled;
            SortIndex = sortIndex;
        }

        public string LanguageID => Culture.Name;
        public string Name { get; }
        public CultureInfo Culture { get; }
        public bool Enabled { get; }
        public int SortIndex { get; }
    }

    public interface ILanguageBranchRepository
    {
        IList<LanguageBranch> ListAll();
        IList<LanguageBranch> ListEnabled();
        LanguageBranch Load(string languageId);
        LanguageBranch Load(CultureInfo culture);
        LanguageBranch LoadFirstEnabledBranch();
    }
}

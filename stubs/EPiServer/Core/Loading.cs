// Stand-in for the EPiServer.Core loading options (LoaderOptions, LanguageLoaderOption, LanguageSelector) and the loader's exceptions.
using System.Globalization;

namespace EPiServer.Core
{
    public class LoaderOptions
    {
        public LanguageLoaderOption Language { get; private set; }

        /// <summary>
        /// This stub keeps only a language option, and a later Add replaces it. EPiServer's
        /// LoaderOptions holds options of several kinds.
        /// </summary>
        public LoaderOptions Add(LanguageLoaderOption option)
        {
            Language = option;
            return this;
        }
    }

    /// <summary>Which language branch to load: a specific one (no fallback), the master (no language), or one with fallback to the master.</summary>
    public class LanguageLoaderOption
    {
        public CultureInfo Language { get; private init; }
        public bool FallbackToMaster { get; private init; }

        public static LanguageLoaderOption Specific(CultureInfo language) => new() { Language = language };
        public static LanguageLoaderOption MasterLanguage() => new();
        public static LanguageLoaderOption FallbackWithMaster(CultureInfo language) => new() { Language = language, FallbackToMaster = true };
    }

    public interface ILanguageSelector { string LanguageBranch { get; } }

    public class LanguageSelector : ILanguageSelector
    {
        public LanguageSelector(string languageBranch) => LanguageBranch = languageBranch;

        /// <summary>Null for the master-language selector.</summary>
        public string LanguageBranch { get; }

        public static LanguageSelector MasterLanguage() => new(null);

        public static implicit operator LoaderOptions(LanguageSelector s) => new LoaderOptions().Add(string.IsNullOrEmpty(s.LanguageBranch)
            ? LanguageLoaderOption.MasterLanguage()
            : LanguageLoaderOption.Specific(CultureInfo.GetCultureInfo(s.LanguageBranch)));
    }

    public class ContentNotFoundException : Exception
    {
        public ContentNotFoundException(ContentReference contentLink, CultureInfo language = null)
            : base($"Content with id {contentLink}{(language == null ? "" : $" in language \"{language.Name}\"")} was not found") => ContentLink = contentLink;

        public ContentReference ContentLink { get; }
    }

    public class TypeMismatchException(ContentReference contentLink, Type expected, Type actual)
        : Exception($"Content with id {contentLink} is of type {actual.FullName}, which is not a {expected.FullName}");
}

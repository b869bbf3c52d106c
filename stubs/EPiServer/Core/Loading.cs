// Stand-in for the EPiServer.Core loading options (LoaderOptions, LanguageLoaderOption, LanguageSelector) and the loader's exceptions.
using System.Globalization;

namespace EPiServer.Core
{
    public abstract class LoaderOption { }

    public class LoaderOptions
    {
        private readonly List<LoaderOption> options = new();

        public LoaderOptions Add<T>(T option) where T : LoaderOption
        {
            options.RemoveAll(o => o is T);
            options.Add(option);
            return this;
        }

        public T Get<T>() where T : LoaderOption => options.OfType<T>().FirstOrDefault();
    }

    /// <summary>Which language branch to load: a specific one (no fallback), the master, or one with fallback to the master.</summary>
    public class LanguageLoaderOption : LoaderOption
    {
        public CultureInfo Language { get; private init; }
        public bool Master { get; private init; }
        public bool FallbackToMaster { get; private init; }

        public static LanguageLoaderOption Specific(CultureInfo language) => new() { Language = language };
        public static LanguageLoaderOption MasterLanguage() => new() { Master = true };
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
        public ContentNotFoundException() { }
        public ContentNotFoundException(string message) : base(message) { }
        public ContentNotFoundException(string message, Exception inner) : base(message, inner) { }
        public ContentNotFoundException(ContentReference contentLink) : this(contentLink, null) { }
        public ContentNotFoundException(ContentReference contentLink, CultureInfo language)
            : base($"Content with id {contentLink}{(language == null ? "" : $" in language \"{language.Name}\"")} was not found") => ContentLink = contentLink;

        public ContentReference ContentLink { get; set; }
    }

    public class TypeMismatchException : Exception
    {
        public TypeMismatchException() { }
        public TypeMismatchException(string message) : base(message) { }
        public TypeMismatchException(ContentReference contentLink, Type expected, Type actual)
            : base($"Content with id {contentLink} is of type {actual.FullName}, which is not a {expected.FullName}") { }
    }
}

// Stand-in for the EPiServer content loading and saving API: IContentLoader and IContentRepository.
using System.Globalization;
using EPiServer.Core;
using EPiServer.DataAccess;
using EPiServer.Security;

namespace EPiServer
{
    public interface IContentLoader
    {
        T Get<T>(ContentReference contentLink) where T : IContentData;
        T Get<T>(ContentReference contentLink, CultureInfo language) where T : IContentData;
        T Get<T>(ContentReference contentLink, LoaderOptions settings) where T : IContentData;
        IEnumerable<T> GetChildren<T>(ContentReference contentLink, LoaderOptions settings) where T : IContentData;
        IEnumerable<T> GetChildren<T>(ContentReference contentLink, LoaderOptions settings, int startIndex, int maxRows) where T : IContentData;
    }

    public interface IContentRepository : IContentLoader
    {
        ContentReference Save(IContent content, SaveAction action, AccessLevel access);
        T CreateLanguageBranch<T>(ContentReference contentLink, ILanguageSelector languageSelector) where T : IContentData;
    }
}

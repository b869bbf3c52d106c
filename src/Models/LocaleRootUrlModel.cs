/*
 * A locale paired with a root URL, set only through the constructor; the URL may be null.
 */
namespace Lanvodex.Translation.Core.Models;

public class LocaleRootUrlModel
{
    public LocaleRootUrlModel(string locale, string? rootUrl)
    {
        Locale = locale;
        RootUrl = rootUrl;
    }

    public string Locale { get; }

    public string? RootUrl { get; }
}

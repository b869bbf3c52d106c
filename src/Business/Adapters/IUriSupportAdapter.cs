/*
 * Turns a path into an absolute URL based on configured site settings.
 */
namespace Lanvodex.Translation.Core.Business.Adapters;

public interface IUriSupportAdapter
{
    string AbsoluteUrlBySettings(string path);
}

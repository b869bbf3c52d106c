/*
 * Pairs a locale id with a name; both are plain, settable strings.
 */
namespace Lanvodex.Translation.Core.Models;

public class LocaleModel
{
    public string LocaleId { get; set; }

    public string Name { get; set; }
}

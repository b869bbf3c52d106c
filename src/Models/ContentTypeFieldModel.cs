/*
 * Describes one content type field: label, help text, length limits, data and property types, and
 * mandatory, language-specific and read-only flags.
 */
using Lanvodex.Translation.Core.Business.Services.Model.Properties;

namespace Lanvodex.Translation.Core.Models;

public class ContentTypeFieldModel
{
    public string Name { get; set; }

    public string Label { get; set; }

    public string HelpText { get; set; }

    public bool Mandatory { get; set; }

    /// <summary>
    /// For synthetic fields, DataType becomes the built PropertyModel's Type and Type is passed to
    /// its constructor.
    /// </summary>
    public string DataType { get; set; }

    public PropertyType Type { get; set; }

    public string DefinitionType { get; set; }

    public int? MaxLength { get; set; }

    public int? MinLength { get; set; }

    public bool LanguageSpecific { get; set; }

    public bool ReadOnly { get; set; }

    public int? ContentTypeId { get; set; }
}

/*
 * Plain settable record of one search hit: text fields, string metadata and tooltip label/value
 * pairs; both collections stay null unless assigned.
 */
using System.Collections.Generic;

namespace Lanvodex.Translation.Core.Models;

public class SearchResultModel
{
    public string Title { get; set; }

    public string Language { get; set; }

    public string IconCssClass { get; set; }

    public string PreviewText { get; set; }

    public string Url { get; set; }

    public IDictionary<string, string> Metadata { get; set; }

    public IEnumerable<SearchResultTooltipModel> ToolTipElements { get; set; }
}

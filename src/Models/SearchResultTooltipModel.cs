/*
 * One label and value pair, as held in SearchResultModel.ToolTipElements.
 */
namespace Lanvodex.Translation.Core.Models;

public class SearchResultTooltipModel
{
    public string Label { get; set; }

    public string Value { get; set; }
}

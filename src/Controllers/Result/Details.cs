using Newtonsoft.Json;

namespace Lanvodex.Translation.Core.Controllers.Result;

/// <summary>
/// Extra diagnostics attached to an Error; Field names the parameter or model field at fault.
/// </summary>
public class Details
{
    /// <summary>
    /// Error code
    /// </summary>
	public string ErrorId { get; set; }

    /// <summary>
    /// Error validation field for request parameter/model errors
    /// </summary>
	public string Field { get; set; }

    /// <summary>
    /// Stack trace line
    /// </summary>
	public string StackTrace { get; set; }
}

/*
 * Holds one error entry: key, message and optional extra details.
 */
using Newtonsoft.Json;

namespace Lanvodex.Translation.Core.Controllers.Result;

public class Error
{
	public string Key { get; set; }

	public string Message { get; set; }

	public Details Details { get; set; }
}

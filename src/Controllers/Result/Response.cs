/*
 * Envelope serialized by JsonActionResult: response code, payload and optional error list.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Lanvodex.Translation.Core.Controllers.Result;

public class Response
{
    public ResponseCode Code { get; set; }
    public object Data { get; set; }
    public IEnumerable<Error> Errors { get; set; }
}

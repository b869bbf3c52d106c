/*
 * Result codes for API responses. StringEnumConverter serializes each as its EnumMember name, such
 * as SUCCESS, rather than as a number. The explicit values 0 to 4 fix their numeric form.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Lanvodex.Translation.Core.Controllers.Result;

[JsonConverter(typeof(StringEnumConverter))]
public enum ResponseCode
{
    [EnumMember(Value = "SUCCESS")]
    SUCCESS = 0,

    [EnumMember(Value = "GENERAL_ERROR")]
    GENERAL_ERROR = 1,

    [EnumMember(Value = "VALIDATION_ERROR")]
    VALIDATION_ERROR = 2,

    [EnumMember(Value = "ACCESS_DENIED_ERROR")]
    ACCESS_DENIED_ERROR = 3,

    [EnumMember(Value = "NOT_FOUND_ERROR")]
    NOT_FOUND_ERROR = 4
}

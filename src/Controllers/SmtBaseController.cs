/*
 * Exposes JSON and HTML results for the translation API controllers and turns exceptions thrown
 * inside an action into error payloads. Derived controllers pass their action body to
 * InvokeSafely. Any exception it catches is logged, mapped to a ResponseCode and wrapped by
 * GetErrorResult in a JsonActionResult with HTTP 200, so clients read the failure from the body.
 * GetModel deserializes the request body with the shared serializer settings. GetPreviewResult
 * passes successful preview HTML through and shortens failed preview bodies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using EPiServer.Logging;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using System.IO;
using Lanvodex.Translation.Core.Business.Exceptions;
using Lanvodex.Translation.Core.Business.Services.Preview;
using Lanvodex.Translation.Core.Business.Services.Serialization;
using Lanvodex.Translation.Core.Controllers.Result;

namespace Lanvodex.Translation.Core.Controllers
{
    public abstract class SmtBaseController : ControllerBase
    {
        private static readonly ILogger logger = LogManager.GetLogger();
        public static readonly string AuthorizationHeaderName = "Authorization";

        /// <summary>
        /// Maps exception types to response codes. The lookup matches by IsInstanceOfType, so
        /// subclasses of these types also match their base type's code.
        /// </summary>
        private static readonly IDictionary<Type, ResponseCode> CodeByException = new Dictionary<Type, ResponseCode>()
        {
            { typeof(ValidationException), ResponseCode.VALIDATION_ERROR },
            { typeof(ContentNotFoundException), ResponseCode.NOT_FOUND_ERROR },
            { typeof(JsonConverterException), ResponseCode.GENERAL_ERROR },
            { typeof(ContentNotVersionableException), ResponseCode.GENERAL_ERROR },
            { typeof(ContentNotLocalizableException), ResponseCode.GENERAL_ERROR },
            { typeof(ContentIsNotWritableException), ResponseCode.GENERAL_ERROR },
            { typeof(ProjectItemSavingException), ResponseCode.GENERAL_ERROR },
            { typeof(AccessDeniedException), ResponseCode.ACCESS_DENIED_ERROR },
        };

        protected static JsonResult JsonResult(object data)
        {
            return new JsonActionResult(data);
        }

        /// <summary>
        /// Sequences are wrapped in ListWithTotal, so list endpoints return a wrapper object rather
        /// than a bare JSON array.
        /// </summary>
        protected static JsonResult JsonResult<T>(IEnumerable<T> data)
        {
            return new JsonActionResult(new ListWithTotal<T>(data));
        }

        /// <summary>
        /// The key is built from the enum name, lowercased with underscores turned into dots:
        /// VALIDATION_ERROR becomes "validation.error". A LanvodexPluginException supplies its own
        /// Key instead, while ErrorId always keeps the derived key.
        /// </summary>
        protected static JsonResult GetErrorResult(ResponseCode code, Exception ex, String field = null)
        {
            var name = Enum.GetName(typeof(ResponseCode), code);
            String key = name?.ToLower().Replace("_", ".");

            var error = new Error
            {
                Key = (ex as LanvodexPluginException)?.Key ?? key,
                Message = ex.Message,
                Details = new Details
                {
                    StackTrace = ex.ToString(),
                    ErrorId = key,
                    Field = field,
                }
            };

            // HTTP status stays 200 and the failure is carried by code and the error body.
            return new JsonActionResult(HttpStatusCode.OK, code, error);
        }

        protected static ActionResult GetNotFoundResult(string message)
        {
            return new JsonActionResult(HttpStatusCode.NotFound, message);
        }

        /// <summary>
        /// InvalidParameterException is caught first so the offending parameter name reaches the
        /// error's Field. Every other exception goes through GetCodeOnException.
        /// </summary>
        protected static ActionResult InvokeSafely(Func<ActionResult> func)
        {
            try
            {
                return func();
            }
            catch (InvalidParameterException ex)
            {
                logger.Error("Parameter validation exception occured", ex);
                return GetErrorResult(ResponseCode.VALIDATION_ERROR, ex, ex.ParamName);
            }
            catch (Exception ex)
            {
                logger.Error("Exception occured", ex);
                return GetErrorResult(GetCodeOnException(ex), ex);
            }
        }

        private static ResponseCode GetCodeOnException(Exception ex)
        {
            if (ex == null)
            {
                return ResponseCode.GENERAL_ERROR;
            }

            // With no matching type, FirstOrDefault returns the default pair, whose Value is the
            // enum's zero value, and the check below then falls back to GENERAL_ERROR.
            var code = CodeByException.FirstOrDefault(x => x.Key.IsInstanceOfType(ex)).Value;
            if (code != 0)
            {
                return code;
            }

            return ResponseCode.GENERAL_ERROR;
        }

        /// <summary>
        /// Reads the request body to its end, synchronously via .Result, and disposes the reader,
        /// so the body is consumed by this call.
        /// </summary>
        protected T GetModel<T>()
        {
            using (var reader = new StreamReader(Request.Body))
            {
                var json = reader.ReadToEndAsync().Result;
                return JsonConvert.DeserializeObject<T>(json, GlobalJsonSettings.SerializerSettings);
            }
        }

        /// <summary>
        /// A 200 preview returns the HTML as text/html. Any other status is copied onto the
        /// response with at most the first 500 characters of the body.
        /// </summary>
        protected ActionResult GetPreviewResult(PreviewResult previewResult)
        {
            if (previewResult.Code == HttpStatusCode.OK)
            {
                return Content(previewResult.Html, "text/html");
            }

            var errorBody = Cut(previewResult.Html, 500);
            return new ContentResult
            {
                StatusCode = (int) previewResult.Code,
                Content = errorBody,
            };
        }

        private static string Cut(string str, int length)
        {
            // Null or strings shorter than the limit are returned as is. A 1200-character body is
            // cut to characters 0 through 499.
            if (str == null || str.Length < length)
            {
                return str;
            }

            return str.Substring(0, length);
        }
    }
}

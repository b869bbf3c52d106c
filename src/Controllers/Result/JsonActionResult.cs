/*
 * Writes controller results as JSON wrapped in a response envelope that carries a code, the data
 * and any error. Each constructor fixes the HTTP status and response code. Both execute paths call
 * GetResponseData, which sets the content type and status on the response and then serializes the
 * envelope with the shared serializer settings.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Lanvodex.Translation.Core.Business.Services.Serialization;
using System.Net;

namespace Lanvodex.Translation.Core.Controllers.Result;

public class JsonActionResult : JsonResult
{
    private const string DEFAULT_CONTENT_TYPE = "application/json";

    private readonly HttpStatusCode statusCode;

    private readonly ResponseCode responseCode;

    private readonly Error error;

    public JsonActionResult(object data)
        : base(data)
    {
        ContentType = DEFAULT_CONTENT_TYPE;
        statusCode = HttpStatusCode.OK;
        responseCode = ResponseCode.SUCCESS;
    }

    public JsonActionResult(HttpStatusCode statusCode, object data)
        : base(data)
    {
        ContentType = DEFAULT_CONTENT_TYPE;
        this.statusCode = statusCode;
        responseCode = ResponseCode.SUCCESS;
    }

    /// <summary>
    /// The error is passed to the base as its value, so the envelope's Data holds the error as well
    /// as the Errors list.
    /// </summary>
    public JsonActionResult(HttpStatusCode statusCode, ResponseCode responseCode, Error error)
        : base(error)
    {
        ContentType = DEFAULT_CONTENT_TYPE;
        this.statusCode = statusCode;
        this.responseCode = responseCode;
        this.error = error;
    }
        
    public override void ExecuteResult(ActionContext context)
    {
        var response = context.HttpContext.Response;
            
        var data = GetResponseData(context);
            
        using var writer = new StreamWriter(response.Body);
        writer.Write(data);
    }

    public override async Task ExecuteResultAsync(ActionContext context)
    {
        var response = context.HttpContext.Response;
            
        var data = GetResponseData(context);

        await response.WriteAsync(data);
    }
        
    /// <summary>
    /// Throws on a null context before touching the response, and sets content type and status
    /// before any body text exists, since headers cannot change once the body starts.
    /// </summary>
    private string GetResponseData(ActionContext context)
    {
        if (context == null)
        {
            throw new ArgumentNullException(nameof(context), "Controller context is missing");
        }
            
        var response = context.HttpContext.Response;
        response.ContentType = ContentType;
        response.StatusCode = (int)statusCode;

        var res = new Response
        {
            Code = responseCode,
            Data = Value
        };
        // The Errors list is filled only by the error constructor; the other two leave it null.
        if (error != null)
        {
            res.Errors = new List<Error>
            {
                error
            };
        }
        // The anonymous wrapper puts the envelope under a top-level response property, for example
        // {"response":{...}}, with exact JSON names set by the shared settings.
        return JsonConvert.SerializeObject(new { response = res }, GlobalJsonSettings.SerializerSettings);
    }
}

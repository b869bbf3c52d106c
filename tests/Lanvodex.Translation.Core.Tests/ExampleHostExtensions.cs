using System.Net;
using System.Net.Http.Headers;
using System.Text;
using Microsoft.AspNetCore.Mvc.Testing;
using Newtonsoft.Json.Linq;

namespace Lanvodex.Translation.Core.Tests;

public static class ExampleHostExtensions
{
    /// <summary>A client that signs in with the given token (none when null).</summary>
    public static HttpClient Client(this WebApplicationFactory<Program> host, string? token = ExampleHost.ScopedToken)
    {
        var client = host.CreateClient();
        if (token != null)
        {
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        }
        return client;
    }

    /// <summary>GET on a path under the API's base route; asserts 200 and parses the body.</summary>
    public static Task<JObject> GetJson(this HttpClient client, string path) => client.SendJson(HttpMethod.Get, path);

    /// <summary>Sends to a path under the API's base route, with a JSON body if given; asserts 200 and parses the answer.</summary>
    public static async Task<JObject> SendJson(this HttpClient client, HttpMethod method, string path, JToken? body = null)
    {
        using var request = new HttpRequestMessage(method, ExampleHost.Api + path);
        if (body != null)
        {
            request.Content = new StringContent(body.ToString(), Encoding.UTF8, "application/json");
        }
        var response = await client.SendAsync(request);
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return JObject.Parse(await response.Content.ReadAsStringAsync());
    }
}

/*
 * Checks how the API's sign-in and scope check answer the dictionary/locales endpoint: no token
 * gives 401, a known token without the scope gives 403, a scoped token gets the SUCCESS envelope,
 * and turning off scope validation in configuration lets the unscoped token in. Raw GetAsync is
 * used wherever the status may not be 200, because GetJson asserts 200.
 */
using System.Net;
using Microsoft.AspNetCore.Hosting;

namespace Lanvodex.Translation.Core.Tests;

public class AuthorizationTests(ExampleHost host) : IClassFixture<ExampleHost>
{
    private const string Locales = ExampleHost.Api + "dictionary/locales";

    [Fact]
    public async Task NoTokenIsUnauthorized() =>
        Assert.Equal(HttpStatusCode.Unauthorized, (await host.Client(null).GetAsync(Locales)).StatusCode);

    [Fact]
    public async Task TokenWithoutScopeIsForbidden() =>
        Assert.Equal(HttpStatusCode.Forbidden, (await host.Client(ExampleHost.UnscopedToken).GetAsync(Locales)).StatusCode);

    [Fact]
    public async Task TokenWithScopeGetsTheEnvelope()
    {
        var json = await host.Client().GetJson("dictionary/locales");
        Assert.Equal("SUCCESS", (string?)json["response"]?["code"]);
    }

    [Fact]
    public async Task DisabledScopeValidationLetsTokenWithoutScopeIn()
    {
        // WithWebHostBuilder derives a separate host with this setting, so the shared fixture
        // keeps scope validation on; disposing it shuts the derived host down.
        using var open = host.WithWebHostBuilder(b => b.UseSetting("LanvodexApiOptions:DisableScopeValidation", "true"));
        Assert.Equal(HttpStatusCode.OK, (await open.Client(ExampleHost.UnscopedToken).GetAsync(Locales)).StatusCode);
    }
}

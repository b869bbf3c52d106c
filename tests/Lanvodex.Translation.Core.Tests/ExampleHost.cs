using Microsoft.AspNetCore.Mvc.Testing;

namespace Lanvodex.Translation.Core.Tests;

/// <summary>
/// The example host in memory, shared by the tests of a class (IClassFixture&lt;ExampleHost&gt;).
/// </summary>
public class ExampleHost : WebApplicationFactory<Program>
{
    public const string Api = "/api/lanvodex.translation/";
    // Tokens of example/appsettings.json: the first carries the scope lanvodex_api, the second does not.
    public const string ScopedToken = "sample-token-lanvodex-api";
    public const string UnscopedToken = "sample-token-no-scope";
}

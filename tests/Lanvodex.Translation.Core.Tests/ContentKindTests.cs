/*
 * Exercises the non-page content kinds of the API (blocks, media, custom content and catalogs)
 * against the example content: browsing a kind's root, reading details and language versions,
 * writing a translation back, changing status, missing ids, a block's asset folder and a block
 * preview. Read-only tests share the class fixture, while tests that write or start a real server
 * build their own ExampleHost and dispose it, so their changes never reach the shared host.
 * Answers are read from the envelope fields response.code and response.data.
 */
using Newtonsoft.Json.Linq;

namespace Lanvodex.Translation.Core.Tests;

/// <summary>Blocks, media, custom content and catalogs through the example host (example/content.json).</summary>
public class ContentKindTests(ExampleHost host) : IClassFixture<ExampleHost>
{
    private static JToken Data(JObject json) => json["response"]!["data"]!;

    /// <summary>
    /// Null-conditional, unlike Data, so a body without a response object gives null here instead
    /// of throwing.
    /// </summary>
    private static string? Code(JObject json) => (string?)json["response"]?["code"];

    /// <summary>
    /// Catalog items are matched on their code rather than a name, hence the field parameter.
    /// </summary>
    [Theory]
    [InlineData("blocks", "name", "Spring teaser")]
    [InlineData("media", "name", "logo.png")]
    [InlineData("custom", "name", "FAQ")]
    [InlineData("catalogs", "code", "shirts")]
    public async Task BrowseWithoutParentListsTheKindsRoot(string kind, string field, string expected)
    {
        var items = Data(await host.Client().GetJson(kind))["items"]!;
        Assert.Contains(items, item => (string?)item[field] == expected);
        // The custom roots leave out the wastebasket (2) and the content-assets root (4).
        Assert.DoesNotContain(items, item => (string?)item["id"] is "2" or "4");
    }

    /// <summary>
    /// path is a SelectToken dot path into the model; versionLocales is the sorted, comma-joined
    /// locale list of all versions, e.g. only "en" for media item 30.
    /// </summary>
    [Theory]
    [InlineData("blocks", "20", "sv", "properties.heading.value", "Våren är här", "en,sv")]
    [InlineData("media", "30", "en", "properties.altText.value", "The example logo", "en")]
    [InlineData("custom", "71", "sv", "properties.question.value", "När har ni öppet?", "en,sv")]
    [InlineData("catalogs", "61", "sv", "displayName", "Skjortor", "en,sv")]
    public async Task DetailsAndVersionsAreRead(string kind, string id, string locale, string path, string expected, string versionLocales)
    {
        var client = host.Client();
        Assert.Equal(expected, (string?)Data(await client.GetJson($"{kind}/{id}?locale={locale}")).SelectToken(path));
        // Sorting makes the check independent of the order in which the API lists versions.
        var versions = Data(await client.GetJson($"{kind}/{id}/versions"))["items"]!.Select(v => (string?)v["locale"]).Order();
        Assert.Equal(versionLocales, string.Join(",", versions));
    }

    /// <summary>Reads the model, changes one value and posts it back: as an update, or as a new language version.</summary>
    [Theory]
    [InlineData("blocks", "20", null, "heading")]
    [InlineData("media", "30", "sv", "altText")]
    [InlineData("custom", "71", null, "question")]
    [InlineData("catalogs", "62", "sv", "description")]
    public async Task WrittenTranslationIsReadBack(string kind, string id, string? targetLocale, string property)
    {
        // A host of its own, because the write changes content that other tests of the class read.
        using var fresh = new ExampleHost();
        var client = fresh.Client();
        var model = Data(await client.GetJson($"{kind}/{id}"));
        model["properties"]![property]!["value"] = "Translated";
        // A null targetLocale updates the existing English version with PUT; otherwise POST
        // versions/new creates a version in that locale from the edited model.
        var written = targetLocale == null
            ? await client.SendJson(HttpMethod.Put, $"{kind}/{id}", model)
            : await client.SendJson(HttpMethod.Post, $"{kind}/{id}/versions/new?targetLocale={targetLocale}", model);
        Assert.Equal("SUCCESS", Code(written));
        // Reads back in the written locale, or en after an update, and checks both the locale and
        // the changed value.
        var read = Data(await client.GetJson($"{kind}/{id}?locale={targetLocale ?? "en"}"));
        Assert.Equal(targetLocale ?? "en", (string?)read["locale"]);
        Assert.Equal("Translated", (string?)read["properties"]![property]!["value"]);
    }

    [Fact]
    public async Task StatusPublishesADraftAndRefusesWhatItsStatusDoesNotAllow()
    {
        using var fresh = new ExampleHost();
        var client = fresh.Client();
        var model = Data(await client.GetJson("media/30"));
        // The Swedish version created from the English model is the draft whose id the status
        // calls below address.
        var draft = (string?)Data(await client.SendJson(HttpMethod.Post, "media/30/versions/new?targetLocale=sv", model))["id"];
        // An empty body falls back to SaveAction.None, which a checked-out draft does not allow.
        Assert.Equal("VALIDATION_ERROR", Code(await client.SendJson(HttpMethod.Post, $"media/{draft}/status")));
        // RequestApproval is refused as well; of the three actions only Publish succeeds.
        var refused = await client.SendJson(HttpMethod.Post, $"media/{draft}/status", new JObject { ["action"] = "RequestApproval" });
        Assert.Equal("VALIDATION_ERROR", Code(refused));
        var published = await client.SendJson(HttpMethod.Post, $"media/{draft}/status", new JObject { ["action"] = "Publish" });
        Assert.Equal("Published", (string?)Data(published)["status"]);
    }

    /// <summary>
    /// A missing id answers 200 with NOT_FOUND_ERROR in the envelope, which is why GetJson, with
    /// its 200 check, can be used.
    /// </summary>
    [Theory]
    [InlineData("blocks/999/asset-folder")]
    [InlineData("catalogs/999")]
    public async Task UnknownIdIsNotFound(string path) =>
        Assert.Equal("NOT_FOUND_ERROR", Code(await host.Client().GetJson(path)));

    [Fact]
    public async Task BlockAssetFolderIsFound() =>
        Assert.Equal("33", (string?)Data(await host.Client().GetJson("blocks/20/asset-folder"))["id"]);

    /// <summary>The preview is fetched over HTTP by the plug-in itself, so this host listens on a real port.</summary>
    [Fact]
    public async Task BlockPreviewRendersItsOwningPage()
    {
        // UseKestrel(0) lets the system pick a free port and StartServer starts listening, so the
        // client's BaseAddress is a live URL that can be passed as basePreviewUrl.
        using var server = new ExampleHost();
        server.UseKestrel(0);
        server.StartServer();
        var client = server.Client();
        // The trailing slash is trimmed so the expected URL, e.g. {live}/preview/en/11, has no
        // double slash.
        var live = client.BaseAddress!.ToString().TrimEnd('/');
        // With mode=Page the block is previewed through page 11, the page whose content area holds
        // block 20.
        var info = Data(await client.GetJson($"blocks/20/preview/info?mode=Page&basePreviewUrl={live}"));
        Assert.Equal($"{live}/preview/en/11", (string?)info["previewUrl"]);
        // The preview body is HTML, so it is read as a string; it must hold page 11's heading
        // tagged with its content id.
        var html = await client.GetStringAsync($"{ExampleHost.Api}blocks/20/preview?mode=Page&basePreviewUrl={live}");
        Assert.Contains("data-content-id=\"11\">About us<", html);
    }
}

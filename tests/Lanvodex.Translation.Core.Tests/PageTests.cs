/*
 * Drives the page endpoints through the example host: browsing a site's pages with filters,
 * sorting and paging, reading details, versions and references, translating a page into Swedish
 * and taking it through check-in and publish, updating a draft, scheduling, preview and the asset
 * folder. Tests that change content or start a real server build their own ExampleHost, so the
 * shared fixture keeps the example content. Version ids are written as content id and version id
 * joined by an underscore, as in 13_12.
 */
using System.Net;
using Newtonsoft.Json.Linq;

namespace Lanvodex.Translation.Core.Tests;

public class PageTests(ExampleHost host) : IClassFixture<ExampleHost>
{
    /// <summary>
    /// Id of the example site, used to browse from its root.
    /// </summary>
    private const string SiteId = "5f2b4a7e-8c1d-4e3f-9a6b-0d7c2e1f3a54";

    private static JToken Data(JObject json) => json["response"]!["data"]!;

    /// <summary>
    /// Space-joined ids of the listed items, so one comparison checks count and order together,
    /// e.g. "12 11".
    /// </summary>
    private static string Ids(JObject list) => string.Join(" ", Data(list)["items"]!.Select(item => (string?)item["id"]));

    /// <summary>
    /// Reads a property's value from a content model; a missing property throws instead of giving
    /// null.
    /// </summary>
    private static string? Value(JToken model, string property) => (string?)model["properties"]![property]!["value"];

    [Fact]
    public async Task BrowseListsTheSiteRootPagesFilteredSortedAndPaged()
    {
        var client = host.Client();
        // With locale=sv only page 11 is listed, under its Swedish name.
        var sv = await client.GetJson($"pages?siteId={SiteId}&locale=sv");
        Assert.Equal("11", Ids(sv));
        Assert.Equal("Om oss", (string?)Data(sv)["items"]![0]!["name"]);
        // Without a locale both root pages come back, and sorting by name descending puts 12
        // before 11.
        Assert.Equal("12 11", Ids(await client.GetJson($"pages?siteId={SiteId}&sortBy=Name&orderBy=DESC")));
        // The type, status and name-sort filters under parent 10 with limit=1 keep only 11.
        Assert.Equal("11", Ids(await client.GetJson("pages?parentId=10&contentTypeId=10&status=Published&sortBy=Name&offset=0&limit=1")));
        // The name filter "new" matches page 12 only.
        Assert.Equal("12", Ids(await client.GetJson("pages?parentId=10&name=new")));
    }

    [Fact]
    public async Task ReadGivesTheCommonDraftAndTheVersions()
    {
        var client = host.Client();
        // Page 13 in English reads as its checked-out draft, with the draft's heading.
        var details = Data(await client.GetJson("pages/13?locale=en"));
        Assert.Equal(("CheckedOut", "Our team"), ((string?)details["status"], Value(details, "heading")));
        // With locale=en both English versions of page 13 are listed; page 11 without a locale
        // gives 11_8 and 11_9.
        Assert.Equal("13_11 13_12", Ids(await client.GetJson("pages/13/versions?locale=en")));
        Assert.Equal("11_8 11_9", Ids(await client.GetJson("pages/11/versions")));
        // versions/last gives the newest version 13_12 with its heading; showAll=true makes
        // sortWeight appear among the properties.
        var last = Data(await client.GetJson("pages/13/versions/last?locale=en&showAll=true"));
        Assert.Equal(("13_12", "Our great team"), ((string?)last["id"], Value(last, "heading")));
        Assert.NotNull(last["properties"]!["sortWeight"]);
    }

    [Fact]
    public async Task RefsAreReadInTheTargetLocale()
    {
        // In sv, refs holds only reference properties: the related page as id 12 and the content
        // area's first item as block 20, with the text property heading absent.
        var refs = Data(await host.Client().GetJson("pages/11/refs?locale=sv"));
        Assert.Equal(("sv", "12"), ((string?)refs["locale"], Value(refs, "relatedPage")));
        Assert.Equal("20", (string?)refs["properties"]!["mainContentArea"]!["properties"]!["item1"]!["value"]);
        Assert.Null(refs["properties"]!["heading"]);
    }

    [Fact]
    public async Task TranslationRoundTrip()
    {
        using var fresh = new ExampleHost();
        var client = fresh.Client();
        var model = (JObject)Data(await client.GetJson("pages/12?locale=en"));
        model["properties"]!["heading"]!["value"] = "Nyheter";
        // The entry-name property carries the version's name, which is why the Swedish version
        // below is named Nyheter.
        model["properties"]!["episerverEntryName"]!["value"] = "Nyheter";

        // A new language version made from the edited English model starts as a checked-out
        // Swedish draft.
        var created = Data(await client.SendJson(HttpMethod.Post, "pages/12/versions/new?targetLocale=sv", model));
        Assert.Equal(("sv", "CheckedOut"), ((string?)created["locale"], (string?)created["status"]));
        var sv = Data(await client.GetJson("pages/12?locale=sv"));
        Assert.Equal(("Nyheter", "Nyheter", "CheckedOut"), ((string?)sv["name"], Value(sv, "heading"), (string?)sv["status"]));
        var versions = Data(await client.GetJson("pages/12/versions"))["items"]!;
        // One English and one Swedish version, listed in that order.
        Assert.Equal("en sv", string.Join(" ", versions.Select(v => (string?)v["locale"])));

        // Each status change is posted to the version id returned by the step before: the created
        // id for CheckIn, then the checked-in id for Publish.
        var checkedIn = Data(await client.SendJson(HttpMethod.Post, $"pages/{created["id"]}/status", new JObject { ["action"] = "CheckIn" }));
        Assert.Equal("CheckedIn", (string?)checkedIn["status"]);
        await client.SendJson(HttpMethod.Post, $"pages/{checkedIn["id"]}/status", new JObject { ["action"] = "Publish" });
        var last = Data(await client.GetJson("pages/12/versions/last?locale=sv"));
        Assert.Equal(("Published", "Nyheter"), ((string?)last["status"], Value(last, "heading")));
    }

    [Fact]
    public async Task UpdateOfADraftSavesANewVersion()
    {
        using var fresh = new ExampleHost();
        var client = fresh.Client();
        // The draft is read by its version id 13_12, edited and then sent with PUT to the content
        // id 13.
        var draft = Data(await client.GetJson("pages/13_12"));
        draft["properties"]!["heading"]!["value"] = "Our whole team";

        var updated = Data(await client.SendJson(HttpMethod.Put, "pages/13", draft));
        // The update saves a new version rather than overwriting 13_12, which keeps its old
        // heading.
        Assert.NotEqual("13_12", (string?)updated["id"]);
        Assert.Equal("Our whole team", Value(Data(await client.GetJson("pages/13/versions/last?locale=en")), "heading"));
        Assert.Equal("Our great team", Value(Data(await client.GetJson("pages/13_12")), "heading"));
    }

    [Fact]
    public async Task ScheduleDelaysThePublishAndIsNotAllowedTwice()
    {
        using var fresh = new ExampleHost();
        var client = fresh.Client();
        var schedule = new JObject { ["action"] = "Schedule" };
        // Scheduling page 19 gives DelayedPublish with a start in 2099, and a second Schedule is
        // refused with VALIDATION_ERROR.
        var scheduled = Data(await client.SendJson(HttpMethod.Post, "pages/19/status", schedule));
        Assert.Equal(("DelayedPublish", 2099), ((string?)scheduled["status"], ((DateTime)scheduled["startPublish"]!).Year));
        var again = await client.SendJson(HttpMethod.Post, "pages/19/status", schedule);
        Assert.Equal("VALIDATION_ERROR", (string?)again["response"]!["code"]);
    }

    [Fact]
    public async Task PreviewRendersThePageWithTheCallersToken()
    {
        using var served = new ExampleHost();
        // Port 0 lets the system pick a free port, so the live base address can serve as
        // basePreviewUrl.
        served.UseKestrel(0);
        served.StartServer();
        var client = served.Client();
        var basePreviewUrl = client.BaseAddress!.ToString().TrimEnd('/');

        // The preview body is HTML, so the response is read raw instead of through GetJson.
        var response = await client.GetAsync($"{ExampleHost.Api}pages/11/preview?locale=sv&basePreviewUrl={basePreviewUrl}");
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        Assert.Contains("<h1 data-content-id=\"11\">Om oss</h1>", await response.Content.ReadAsStringAsync());
        var info = Data(await client.GetJson($"pages/11/preview/info?locale=sv&basePreviewUrl={basePreviewUrl}"));
        // previewUrl is built on the given base, and publicUrl on the site's Swedish root plus the
        // page's segment om-oss.
        Assert.Equal(($"{basePreviewUrl}/preview/sv/11", "http://127.0.0.1:5080/sv/om-oss/"), ((string?)info["previewUrl"], (string?)info["publicUrl"]));

        // Without a token the preview endpoint answers 401.
        var anonymous = await served.Client(null).GetAsync($"{ExampleHost.Api}pages/11/preview?locale=sv&basePreviewUrl={basePreviewUrl}");
        Assert.Equal(HttpStatusCode.Unauthorized, anonymous.StatusCode);
    }

    [Fact]
    public async Task AssetFolderIsTheFolderOwnedByThePage()
    {
        var folder = Data(await host.Client().GetJson("pages/11/asset-folder"));
        // Page 11's asset folder is 31, a folder placed under the content-assets root 4.
        Assert.Equal(("31", "4", true), ((string?)folder["id"], (string?)folder["parentId"], (bool?)folder["isFolder"]));
    }

    /// <summary>
    /// Each page endpoint answers a missing id with NOT_FOUND_ERROR inside a 200 envelope.
    /// </summary>
    [Theory]
    [InlineData("pages/999")]
    [InlineData("pages/999/versions/last")]
    [InlineData("pages/999/refs")]
    [InlineData("pages/999/asset-folder")]
    public async Task UnknownIdIsNotFound(string path) =>
        Assert.Equal("NOT_FOUND_ERROR", (string?)(await host.Client().GetJson(path))["response"]!["code"]);
}

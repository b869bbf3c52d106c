/*
 * Covers the search, dictionary and project endpoints on the example host: content search and
 * detail search by area, projects and their items, validation of non-integer ids, enabled locales,
 * content types and fields, system info, sites, features, search providers and the add-on
 * diagnostics. Assertions read either the items list or the data value of the response envelope.
 * Only the test that adds a project item writes, so it alone uses a fresh ExampleHost.
 */
using Newtonsoft.Json.Linq;

namespace Lanvodex.Translation.Core.Tests;

public class DictionarySearchProjectTests(ExampleHost host) : IClassFixture<ExampleHost>
{
    private Task<JObject> Get(string path) => host.Client().GetJson(path);

    private static JToken Data(JObject json) => json["response"]!["data"]!;

    /// <summary>
    /// Picks one field from every item of the data's items list, in the order the API returns them.
    /// </summary>
    private static string[] Values(JObject json, string key) => Data(json)["items"]!.Select(i => (string)i[key]!).ToArray();

    [Fact]
    public async Task SearchReturnsTheContentModelsOfTheHits()
    {
        // Plain search returns content models, so names are compared; the lower-case term "open"
        // still finds "Opening hours".
        Assert.Equal(new[] { "Opening hours" }, Values(await Get("search/custom?term=open"), "name"));
        // A term that matches nothing gives an empty items list, not an error code.
        Assert.Empty(Values(await Get("search/pages?term=nothing-like-this"), "name"));
    }

    [Fact]
    public async Task DetailSearchReturnsSearchResultsInTheLocalePaged()
    {
        // Detail search returns search results (title, metadata) rather than models; with limit=1
        // only one Swedish hit for "o" is kept, page 11 under its Swedish title.
        var hits = Data(await Get("search/pages/detail?term=o&locale=sv&offset=0&limit=1"))["items"]!;
        Assert.Equal("Om oss", (string?)Assert.Single(hits)["title"]);
        // metadata.Id holds the content reference of the hit as a string.
        Assert.Equal("11", (string?)hits[0]!["metadata"]!["Id"]);
        Assert.Equal("Opening hours", (string?)Assert.Single(Data(await Get("search/custom/detail?term=open"))["items"]!)["title"]);
    }

    [Fact]
    public async Task ProjectsListWithTheirItems()
    {
        Assert.Equal(new[] { "Autumn campaign" }, Values(await Get("projects?name=autumn&status=Active&offset=0&limit=5"), "name"));
        Assert.Equal("Autumn campaign", (string?)Data(await Get("projects/1"))["name"]);
        // The filters on locale, category, asset name and content model type leave only the About
        // us item of project 1.
        var items = Data(await Get("projects/1/items?locale=en&category=default&assetName=about&contentModelType=Page"))["items"]!;
        Assert.Equal("About us", (string?)Assert.Single(items)["item"]!["name"]);
        // The item's own id from the list reads the same item back.
        Assert.Equal("About us", (string?)Data(await Get($"projects/1/items/{items[0]!["id"]}"))["item"]!["name"]);
    }

    [Fact]
    public async Task AddingAProjectItemAddsTheContentVersionOnce()
    {
        using var fresh = new ExampleHost();
        var client = fresh.Client();
        // Adding the same version 13_12 twice must give back the same project item id instead of a
        // second entry.
        var first = Data(await client.SendJson(HttpMethod.Put, "projects/1/items", new JObject { ["assetId"] = "13_12" }));
        var again = Data(await client.SendJson(HttpMethod.Put, "projects/1/items", new JObject { ["assetId"] = "13_12" }));
        Assert.Equal("13_12", (string?)first["contentId"]);
        Assert.Equal((int)first["id"]!, (int)again["id"]!);
        // Project 1 ends with two items, the one it had and 13_12, which shows the repeated add
        // created nothing.
        Assert.Equal(2, Values(await client.GetJson("projects/1/items"), "contentId").Length);
    }

    /// <summary>
    /// A non-numeric route segment gives VALIDATION_ERROR, with details.field naming the route
    /// parameter: id for a project or content type, itemId for a project item.
    /// </summary>
    [Theory]
    [InlineData("projects/abc/items", "id")]
    [InlineData("projects/1/items/x", "itemId")]
    [InlineData("dictionary/content-types/abc/fields", "id")]
    public async Task NonIntegerIdIsAValidationErrorNamingTheParameter(string path, string field)
    {
        var response = (await Get(path))["response"]!;
        Assert.Equal("VALIDATION_ERROR", (string?)response["code"]);
        Assert.Equal(field, (string?)response["data"]!["details"]!["field"]);
    }

    /// <summary>
    /// Only the enabled languages en and sv, in that order.
    /// </summary>
    [Fact]
    public async Task LocalesAreTheEnabledLanguages() =>
        Assert.Equal(new[] { "en", "sv" }, Values(await Get("dictionary/locales"), "localeId"));

    [Fact]
    public async Task ContentTypesAndTheirFields()
    {
        // The filter matches the custom content type, whose listed name carries the "[Custom]"
        // prefix.
        Assert.Equal(new[] { "[Custom] FAQ item" }, Values(await Get("dictionary/content-types?filter=Custom"), "name"));
        // With includeUnlocalizable=true the Folder filter yields two content types.
        Assert.Equal(2, Values(await Get("dictionary/content-types?filter=Folder&includeUnlocalizable=true"), "name").Length);
        // Content type 10 lists Heading by default, while ShowInMenu shows up only with
        // showAll=true.
        var fields = Values(await Get("dictionary/content-types/10/fields"), "name");
        Assert.Contains("Heading", fields);
        Assert.DoesNotContain("ShowInMenu", fields);
        Assert.Contains("ShowInMenu", Values(await Get("dictionary/content-types/10/fields?showAll=true"), "name"));
    }

    [Fact]
    public async Task SystemInfoSitesAndFeatures()
    {
        var info = Data(await Get("dictionary/system-info"));
        Assert.Equal("en", (string?)info["defaultLocale"]);
        Assert.Equal("http://127.0.0.1:5080/sv/", (string?)info["locales"]!.Single(l => (string?)l["locale"] == "sv")["rootUrl"]);
        Assert.True((bool)info["search"]!["customEnabled"]!);
        Assert.Equal("127.0.0.1:5080", (string?)info["hostName"]);
        Assert.Equal(new[] { "Example" }, Values(await Get("dictionary/sites"), "name"));
        Assert.True((bool)Data(await Get("dictionary/features"))["commerce"]!);
    }

    [Fact]
    public async Task SearchProvidersPerArea()
    {
        // One provider for each of the five areas the search provider manager offers.
        Assert.Equal(5, Values(await Get("dictionary/system-info/search-providers"), "area").Length);
        // Each kind maps to one area: media to CMS/files and catalog to Commerce/Catalog.
        foreach (var (kind, area) in new[] { ("page", "CMS/pages"), ("block", "CMS/blocks"), ("media", "CMS/files"), ("catalog", "Commerce/Catalog"), ("custom", "CMS/custom") })
        {
            Assert.Equal(area, (string?)Data(await Get("dictionary/system-info/search-providers/" + kind))["area"]);
        }
    }

    [Fact]
    public async Task AddOnDiagnosticsNameTheTypesAndRootLink()
    {
        // The diagnostics answer with plain strings: the catalog base type's name, the catalog
        // root link (60 in the example content) and the Forms generic-list type, checked by prefix
        // only.
        Assert.Equal("Name = EPiServer.Commerce.Catalog.ContentTypes.CatalogContentBase", (string?)Data(await Get("dictionary/catalog-base-type")));
        Assert.Equal("link = 60", (string?)Data(await Get("dictionary/catalog-root-link")));
        Assert.StartsWith("Name = EPiServer.Forms.EditView.PropertyGenericList", (string?)Data(await Get("dictionary/forms-generic-list-type")));
    }
}

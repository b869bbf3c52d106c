/*
 * Tests property reading and writing through the HTTP API of a shared example host. They check
 * which properties each read returns, that a PUT changes only its own language branch, and how a
 * bare property model serializes. Responses are unwrapped with the helpers at the top, which take
 * the "properties" object and reduce it to a sorted line of names.
 */
using Lanvodex.Translation.Core.Business.Services.Model.Properties;
using Lanvodex.Translation.Core.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lanvodex.Translation.Core.Tests;

public class PropertyCollectionTests(ExampleHost host) : IClassFixture<ExampleHost>
{
    /// <summary>
    /// The null-forgiving indexers and the cast throw if the response lacks
    /// response.data.properties or it is not an object.
    /// </summary>
    private static JObject Properties(JObject json) => (JObject)json["response"]!["data"]!["properties"]!;

    /// <summary>
    /// Order() on strings uses the default culture-aware comparer, not ordinal. That is why
    /// "episerverEntryName" sorts between "EditorNote" and "EventDate" in the expected lines.
    /// </summary>
    private static string Names(JObject properties) => string.Join(" ", properties.Properties().Select(p => (string?)p.Value["name"]).Order());

    [Fact]
    public async Task ReadGivesLanguageSpecificPropertiesAndShowAllTheRest()
    {
        var client = host.Client();
        var localizable = Properties(await client.GetJson("pages/11?locale=en"));
        // Response keys are camelCase ("heading"), while each property's "name" value keeps its
        // PascalCase form.
        Assert.Equal("EditorNote episerverEntryName EventDate Heading Links MainBody PageExternalURL PageURLSegment", Names(localizable));
        Assert.Equal("About us", (string?)localizable["heading"]!["value"]);
        Assert.Equal("https://example.com/", (string?)localizable["links"]!["links"]![0]!["href"]);

        var all = Properties(await client.GetJson("pages/11?locale=en&showAll=true"));
        // Adding showAll=true adds MainContentArea, RelatedPage, ShowInMenu and SortWeight to the
        // eight names of the default read.
        Assert.Equal("EditorNote episerverEntryName EventDate Heading Links MainBody MainContentArea PageExternalURL PageURLSegment RelatedPage ShowInMenu SortWeight", Names(all));
        Assert.Equal(10, (int?)all["sortWeight"]!["value"]);
    }

    [Fact]
    public async Task PostedPropertiesLandOnTheLanguageBranch()
    {
        // This test uses its own host, disposed at the end, instead of the shared fixture, because
        // it writes to page 11.
        using var fresh = new ExampleHost();
        var client = fresh.Client();
        var model = (JObject)(await client.GetJson("pages/11/versions/last?locale=sv"))["response"]!["data"]!;
        var properties = (JObject)model["properties"]!;
        properties["heading"]!["value"] = "Om oss nu";
        properties["mainBody"]!["value"] = "<p>Nytt <em>innehåll</em>.</p>";
        properties["eventDate"]!["value"] = new DateTime(2025, 6, 1, 12, 0, 0);
        properties["links"]!["links"] = JArray.Parse("""[{"text":"Exempel","href":"https://example.se/","title":"Sajt","target":"_self","attributes":{}}]""");
        properties["episerverEntryName"]!["value"] = "Om oss nu";

        await client.SendJson(HttpMethod.Put, "pages/11", model);

        // The edited object must equal the Swedish read exactly, and the English heading must stay
        // unchanged.
        Assert.True(JToken.DeepEquals(properties, Properties(await client.GetJson("pages/11?locale=sv"))));
        Assert.Equal("About us", (string?)Properties(await client.GetJson("pages/11?locale=en"))["heading"]!["value"]);
    }

    [Fact]
    public void PropertyModelWithNullMembersWritesNullsWhenTheSerializerIncludesThem()
    {
        var json = JObject.Parse(JsonConvert.SerializeObject(new PropertyModel(PropertyType.String) { Name = "Heading", Type = "String" }));
        // Only Name and Type are set. With the default settings, null members are still written,
        // so "Value" is present as a JSON null.
        Assert.Equal(JTokenType.Null, json["Value"]!.Type);
        Assert.Equal("Heading", JsonConvert.DeserializeObject<PropertyModel>(json.ToString())!.Name);
    }
}

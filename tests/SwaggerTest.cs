/*
 * Runs the example app in memory, fetches its generated Swagger JSON and checks the security
 * requirements of each GET operation.
 */
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

public class SwaggerTest
{
    [Fact]
    public async Task MarksOperationsOfAuthorizeEndpoints()
    {
        using var factory = new WebApplicationFactory<Program>();
        var paths = JsonNode.Parse(await factory.CreateClient().GetStringAsync("/swagger/v1/swagger.json"))!["paths"]!;
        // Returns null when the operation has no security key, and otherwise compact JSON for
        // exact string comparison.
        string Security(string path) => paths[path]!["get"]!["security"]?.ToJsonString();

        Assert.Null(Security("/open"));
        Assert.Equal("""[{"Cookies":[]}]""", Security("/default"));
        Assert.Equal("""[{"Admin":[]},{"Cookies":[]}]""", Security("/admin"));
    }
}

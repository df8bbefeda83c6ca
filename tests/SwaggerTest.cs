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
        string Scheme(string path) => paths[path]!["get"]!["security"]?[0]!.AsObject().Single().Key;

        Assert.Null(Scheme("/open"));
        Assert.Equal("Cookies", Scheme("/default"));
        Assert.Equal("Admin", Scheme("/admin"));
    }
}

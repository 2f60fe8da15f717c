/*
 * Runs the built server as a child process through "dotnet" and talks to it over stdio with the
 * Model Context Protocol client. It checks the full tool set, one call that succeeds, and one that
 * fails, end to end.
 */
using ModelContextProtocol.Client;
using ModelContextProtocol.Protocol;

namespace MuiBlazor.Mcp.Tests;

[Collection(ComponentsPathCollection.Name)]
public sealed class ServerTests
{
    /// <summary>
    /// The five ".." steps climb from the output folder bin/configuration/framework, through the
    /// test project and tests/, to the repository root before "stubs" is added.
    /// </summary>
    [Fact]
    public async Task ServerStartedInStubsServesTheSixToolsOverStdio()
    {
        // The built server runs as a child process in stubs/, so it finds the stand-in's source
        // folder by the relative fallback, with no setting.
        var transport = new StdioClientTransport(new StdioClientTransportOptions
        {
            Command = "dotnet",
            Arguments = [Path.Combine(AppContext.BaseDirectory, "MuiBlazor.Mcp.dll")],
            WorkingDirectory = Path.GetFullPath(
                Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "..", "stubs")),
        });
        // await using disposes the client and its transport when the test ends.
        await using McpClient client = await McpClient.CreateAsync(transport);

        IList<McpClientTool> tools = await client.ListToolsAsync();
        // Sorting with the ordinal comparer makes the check independent of the order the server
        // reports its tools.
        Assert.Equal(
            ["get_component", "get_component_api", "list_components", "list_public_components", "search_components", "search_public_components"],
            tools.Select(tool => tool.Name).Order(StringComparer.Ordinal));

        CallToolResult listed = await client.CallToolAsync("list_components");
        // IsError may be null on success, so NotEqual(true) accepts both null and false.
        Assert.NotEqual(true, listed.IsError);
        // The listing arrives as a single text block holding relative paths with forward slashes.
        Assert.Contains("Inputs/TextField.razor", Assert.IsType<TextContentBlock>(Assert.Single(listed.Content)).Text);

        CallToolResult missing = await client.CallToolAsync(
            "get_component",
            new Dictionary<string, object?> { ["name"] = "nosuch" });
        // An unknown name comes back as an error result, not as an exception from CallToolAsync.
        Assert.True(missing.IsError);
    }
}

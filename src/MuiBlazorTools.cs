/*
 * Exposes MCP tools in two groups: installed public API metadata from PublicApiCatalog, and source
 * markup from a Razor component folder through ComponentCatalog. Each tool call reloads its
 * catalog, so changes on disk show up without a restart. Lookups by a single name throw
 * ArgumentException when nothing matches, and the results go back to the client as the records
 * declared at the end.
 */
using System.ComponentModel;
using ModelContextProtocol.Server;

namespace MuiBlazor.Mcp;

[McpServerToolType]
public static class MuiBlazorTools
{
    [McpServerTool]
    [Description("Lists public SELVILOR.MuiBlazor components and their parameters from the installed library. Works without a source checkout.")]
    public static IReadOnlyList<PublicComponentInfo> ListPublicComponents()
        => PublicApiCatalog.Load();

    [McpServerTool]
    [Description("Searches installed SELVILOR.MuiBlazor public components by component, type, or parameter name.")]
    public static IReadOnlyList<PublicComponentInfo> SearchPublicComponents(
        [Description("A component, type, or parameter name such as TextField, ValueChanged, or AriaLabel.")]
        string? query)
        => PublicApiCatalog.Search(PublicApiCatalog.Load(), query);

    /// <summary>
    /// A name matches either exactly or after "&lt;T&gt;" is removed, ignoring case, so "textfield"
    /// finds "TextField&lt;T&gt;". If both "Select" and "Select&lt;T&gt;" exist, the query "Select"
    /// matches both, and SingleOrDefault throws InvalidOperationException.
    /// </summary>
    [McpServerTool]
    [Description("Returns installed-version public parameter metadata for one SELVILOR.MuiBlazor component.")]
    public static PublicComponentInfo GetComponentApi(
        [Description("The component name, such as Button or TextField<T>.")]
        string name)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(name);

        return PublicApiCatalog.Load().SingleOrDefault(
                   component =>
                       component.Name.Equals(
                           name,
                           StringComparison.OrdinalIgnoreCase)
                       || component.Name
                           .Replace(
                               "<T>",
                               string.Empty,
                               StringComparison.Ordinal)
                           .Equals(
                               name,
                               StringComparison.OrdinalIgnoreCase))
               ?? throw new ArgumentException(
                   $"No public SELVILOR.MuiBlazor component named '{name}' was found.",
                   nameof(name));
    }

    /// <summary>
    /// Summaries keep only the relative paths and leave out the absolute paths and the file
    /// contents.
    /// </summary>
    [McpServerTool]
    [Description("Lists all SELVILOR.MuiBlazor Razor components and their categories.")]
    public static IReadOnlyList<ComponentSummary> ListComponents()
        => GetCatalog().Select(ToSummary).ToArray();

    [McpServerTool]
    [Description("Searches SELVILOR.MuiBlazor components by name or category.")]
    public static IReadOnlyList<ComponentSummary> SearchComponents(
        [Description("A component name or category, such as TextField, input, or layouts.")]
        string? query)
        => ComponentCatalog.Search(GetCatalog(), query)
            .Select(ToSummary)
            .ToArray();

    [McpServerTool]
    [Description("Returns the Razor markup and code-behind for one SELVILOR.MuiBlazor component.")]
    public static ComponentDetails GetComponent(
        [Description("The component name, such as TextField.")] string name)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(name);

        // Only the name is compared, so two files with the same name in different category folders
        // make SingleOrDefault throw InvalidOperationException.
        ComponentInfo component = GetCatalog()
                                      .SingleOrDefault(
                                          item => string.Equals(
                                              item.Name,
                                              name,
                                              StringComparison.OrdinalIgnoreCase))
                                  ?? throw new ArgumentException(
                                      $"No SELVILOR.MuiBlazor component named '{name}' was found.",
                                      nameof(name));

        ComponentSource source = ComponentCatalog.GetSource(component);

        return new ComponentDetails(
            component.Name,
            component.Category,
            component.MarkupPath,
            component.CodeBehindPath,
            source.Markup,
            source.CodeBehind);
    }

    /// <summary>
    /// The environment variable wins when it is set. Otherwise the relative default is resolved
    /// against the process's current working directory, so the server must start from the folder
    /// that contains MuiBlazor.
    /// </summary>
    private static IReadOnlyList<ComponentInfo> GetCatalog()
    {
        string componentsPath = Environment.GetEnvironmentVariable(
                                    "MUIBLAZOR_COMPONENTS_PATH")
                                ?? Path.Combine(
                                    "MuiBlazor",
                                    "SELVILOR.MuiBlazor",
                                    "Components");

        return ComponentCatalog.Load(Path.GetFullPath(componentsPath));
    }

    private static ComponentSummary ToSummary(ComponentInfo component)
        => new(
            component.Name,
            component.Category,
            component.MarkupPath,
            component.CodeBehindPath);
}

/// <summary>
/// Search results use this shape, without the file contents.
/// </summary>
public sealed record ComponentSummary(
    string Name,
    string Category,
    string MarkupPath,
    string? CodeBehindPath);

/// <summary>
/// GetComponent returns this shape; CodeBehind is null exactly when CodeBehindPath is.
/// </summary>
public sealed record ComponentDetails(
    string Name,
    string Category,
    string MarkupPath,
    string? CodeBehindPath,
    string Markup,
    string? CodeBehind);

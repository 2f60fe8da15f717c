/*
 * Builds an in-memory list of Razor components by scanning a folder tree for .razor files, pairing
 * each with a sibling .razor.cs file when one exists. Load produces the ComponentInfo values;
 * Search filters such a list, and GetSource reads the files at the absolute paths Load recorded.
 * Nothing is cached, so every call goes back to the file system.
 */
namespace MuiBlazor.Mcp;

/// <summary>
/// Relative paths use '/' and are relative to the scanned root, while the Full paths are used for
/// reading. Both code-behind paths are set together or are both null.
/// </summary>
public sealed record ComponentInfo(
    string Name,
    string Category,
    string MarkupPath,
    string? CodeBehindPath,
    string FullMarkupPath,
    string? FullCodeBehindPath);

public sealed record ComponentSource(string Markup, string? CodeBehind);

public static class ComponentCatalog
{
    /// <summary>
    /// Throws on a blank or missing folder and skips files whose names start with '_', such as
    /// _Imports.razor. Results are sorted by category, then by name, ignoring case.
    /// </summary>
    public static IReadOnlyList<ComponentInfo> Load(string componentsDirectory)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(componentsDirectory);

        if (!Directory.Exists(componentsDirectory))
        {
            throw new DirectoryNotFoundException(
                $"Components directory was not found: {componentsDirectory}");
        }

        return Directory
            .EnumerateFiles(
                componentsDirectory,
                "*.razor",
                SearchOption.AllDirectories)
            .Where(path => !Path.GetFileName(path).StartsWith('_'))
            .Select(path => CreateComponentInfo(componentsDirectory, path))
            .OrderBy(
                component => component.Category,
                StringComparer.OrdinalIgnoreCase)
            .ThenBy(
                component => component.Name,
                StringComparer.OrdinalIgnoreCase)
            .ToArray();
    }

    /// <summary>
    /// A blank query returns a copy of the whole list. Otherwise it keeps the input order and
    /// matches a substring of the name or category, ignoring case, so "input" matches category
    /// "Inputs/Text".
    /// </summary>
    public static IReadOnlyList<ComponentInfo> Search(
        IEnumerable<ComponentInfo> components,
        string? query)
    {
        ArgumentNullException.ThrowIfNull(components);

        if (string.IsNullOrWhiteSpace(query))
        {
            return components.ToArray();
        }

        return components
            .Where(
                component =>
                    component.Name.Contains(
                        query,
                        StringComparison.OrdinalIgnoreCase)
                    || component.Category.Contains(
                        query,
                        StringComparison.OrdinalIgnoreCase))
            .ToArray();
    }

    /// <summary>
    /// ReadAllText throws if a file was removed after Load ran.
    /// </summary>
    public static ComponentSource GetSource(ComponentInfo component)
    {
        ArgumentNullException.ThrowIfNull(component);

        string markup = File.ReadAllText(component.FullMarkupPath);
        string? codeBehind = component.FullCodeBehindPath is null
            ? null
            : File.ReadAllText(component.FullCodeBehindPath);

        return new ComponentSource(markup, codeBehind);
    }

    private static ComponentInfo CreateComponentInfo(
        string componentsDirectory,
        string markupPath)
    {
        // Separators are normalised so that "Inputs\TextField.razor" on Windows becomes
        // "Inputs/TextField.razor".
        string relativeMarkupPath = Path
            .GetRelativePath(componentsDirectory, markupPath)
            .Replace(Path.DirectorySeparatorChar, '/');
        // The folder part becomes the category, so "Inputs/Text/TextField.razor" gives
        // "Inputs/Text". A file at the root gives an empty string, which maps to "General".
        string? directory = Path
            .GetDirectoryName(relativeMarkupPath)
            ?.Replace(Path.DirectorySeparatorChar, '/');
        string fullCodeBehindPath = markupPath + ".cs";
        bool hasCodeBehind = File.Exists(fullCodeBehindPath);

        return new ComponentInfo(
            Name: Path.GetFileNameWithoutExtension(markupPath),
            Category: string.IsNullOrEmpty(directory) ? "General" : directory,
            MarkupPath: relativeMarkupPath,
            CodeBehindPath: hasCodeBehind
                ? relativeMarkupPath + ".cs"
                : null,
            FullMarkupPath: markupPath,
            FullCodeBehindPath: hasCodeBehind
                ? fullCodeBehindPath
                : null);
    }
}

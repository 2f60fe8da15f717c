/*
 * Uses reflection to build a searchable catalog of the public Blazor components in the assembly
 * that contains Button. Load finds each exported, concrete, top-level IComponent type. It
 * describes every one by its [Parameter] properties, their formatted types, whether they carry
 * [EditorRequired], and any enum names as options. Search only filters a list that Load has
 * already built, so Load's result must be passed in.
 */
using System.Reflection;
using Microsoft.AspNetCore.Components;
using WF.MuiBlazor;

namespace MuiBlazor.Mcp;

public sealed record PublicComponentInfo(
    string Name,
    string TypeName,
    bool IsGeneric,
    IReadOnlyList<PublicParameterInfo> Parameters);

public sealed record PublicParameterInfo(
    string Name,
    string Type,
    bool IsRequired,
    IReadOnlyList<string> Options);

public static class PublicApiCatalog
{
    public static IReadOnlyList<PublicComponentInfo> Load()
    {
        // Sorting ignores case and uses the display name, so a generic component is placed by its
        // "<T>" form.
        return typeof(Button).Assembly.GetExportedTypes()
            .Where(type => typeof(IComponent).IsAssignableFrom(type))
            .Where(type => !type.IsAbstract && !type.IsNested)
            .Select(type => new PublicComponentInfo(
                DisplayName(type),
                type.FullName ?? type.Name,
                type.IsGenericTypeDefinition,
                GetParameters(type)))
            .OrderBy(component => component.Name, StringComparer.OrdinalIgnoreCase)
            .ToArray();
    }

    public static IReadOnlyList<PublicComponentInfo> Search(
        IEnumerable<PublicComponentInfo> components,
        string? query)
    {
        ArgumentNullException.ThrowIfNull(components);

        // A null, empty or whitespace query matches everything and returns a copy of the input.
        if (string.IsNullOrWhiteSpace(query))
        {
            return components.ToArray();
        }

        // A component matches if the query appears, ignoring case, in its display name, its full
        // type name or any of its parameter names. For example, "color" matches any component with
        // a Color parameter.
        return components
            .Where(component => component.Name.Contains(query, StringComparison.OrdinalIgnoreCase)
                || component.TypeName.Contains(query, StringComparison.OrdinalIgnoreCase)
                || component.Parameters.Any(parameter => parameter.Name.Contains(query, StringComparison.OrdinalIgnoreCase)))
            .ToArray();
    }

    private static IReadOnlyList<PublicParameterInfo> GetParameters(Type type)
    {
        // Inherited public properties are included. Ordinal ordering puts uppercase before
        // lowercase, e.g. "Zoom" before "align".
        return type.GetProperties(BindingFlags.Instance | BindingFlags.Public)
            .Where(property => property.GetCustomAttribute<ParameterAttribute>(inherit: true) is not null)
            .OrderBy(property => property.Name, StringComparer.Ordinal)
            .Select(property => new PublicParameterInfo(
                property.Name,
                FormatType(property.PropertyType),
                property.GetCustomAttribute<EditorRequiredAttribute>(inherit: true) is not null,
                GetOptions(property.PropertyType)))
            .ToArray();
    }

    private static IReadOnlyList<string> GetOptions(Type type)
    {
        // A nullable enum is unwrapped so that a Color? parameter still lists the enum's names.
        type = Nullable.GetUnderlyingType(type) ?? type;

        if (!type.IsEnum)
        {
            return [];
        }

        return Enum.GetNames(type);
    }

    private static string DisplayName(Type type)
    {
        // CLR names mark generic arity after a backtick, e.g. "Select`1" becomes "Select<T>".
        // "<T>" is written whatever the arity.
        var separatorIndex = type.Name.IndexOf('`');

        if (separatorIndex >= 0)
        {
            return type.Name[..separatorIndex] + "<T>";
        }

        return type.Name;
    }

    private static string FormatType(Type type)
    {
        var underlying = Nullable.GetUnderlyingType(type);

        if (underlying is not null)
        {
            return FormatType(underlying) + "?";
        }

        if (type.IsGenericParameter)
        {
            return type.Name;
        }

        // Only string is given its C# keyword. Other types keep their CLR short name, so int?
        // prints as "Int32?".
        if (!type.IsGenericType)
        {
            return type == typeof(string) ? "string" : type.Name;
        }

        var separatorIndex = type.Name.IndexOf('`');
        var name = separatorIndex < 0 ? type.Name : type.Name[..separatorIndex];
        // Arguments are formatted recursively, e.g. Dictionary<string, int?> becomes
        // "Dictionary<string, Int32?>".
        var arguments = string.Join(", ", type.GetGenericArguments().Select(FormatType));

        return $"{name}<{arguments}>";
    }
}

namespace MuiBlazor.Mcp.Tests;

/// <summary>
/// Tests that set MUIBLAZOR_COMPONENTS_PATH, or start a server that reads it, share this collection
/// so that they never run in parallel with each other.
/// </summary>
[CollectionDefinition(Name)]
public sealed class ComponentsPathCollection
{
    public const string Name = "MUIBLAZOR_COMPONENTS_PATH";
}

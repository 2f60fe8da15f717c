/*
 * Exercises the public-API tools of MuiBlazorTools against the component library the server
 * references. The assertions fix the list order, how parameter types are written out, which
 * parameters are required, that only enum types yield options, and that lookups and searches
 * ignore case. These tests read no environment setting, so they stay outside the path collection.
 */
namespace MuiBlazor.Mcp.Tests;

/// <summary>
/// The public-API tools on the stand-in component library that the server references.
/// </summary>
public sealed class PublicApiToolTests
{
    [Fact]
    public void ListPublicComponentsDescribesParametersOfPlainAndGenericComponents()
    {
        IReadOnlyList<PublicComponentInfo> components = MuiBlazorTools.ListPublicComponents();

        Assert.Equal(["Button", "TextField<T>"], components.Select(component => component.Name));

        PublicComponentInfo button = components[0];
        Assert.Equal("WF.MuiBlazor.Button", button.TypeName);
        Assert.False(button.IsGeneric);
        PublicParameterInfo color = Assert.Single(button.Parameters, parameter => parameter.Name == "Color");
        // The nullable enum keeps its "?" in the type text, while its options are the enum's
        // members in declaration order.
        Assert.Equal("Color?", color.Type);
        Assert.Equal(["Primary", "Secondary", "Error"], color.Options);
        // Type text is not uniform: Button's bool comes back as "Boolean" but TextField's string
        // comes back as "string", so a change to type formatting must keep both.
        Assert.Equal("Boolean", Assert.Single(button.Parameters, parameter => parameter.Name == "Disabled").Type);

        PublicComponentInfo textField = components[1];
        Assert.True(textField.IsGeneric);
        Assert.Equal(
            [("Label", "string", true), ("Value", "T", false), ("ValueChanged", "EventCallback<T>", false)],
            textField.Parameters.Select(parameter => (parameter.Name, parameter.Type, parameter.IsRequired)));
        // Options is an empty list, not null, for T and EventCallback<T>; Assert.Empty would fail
        // on null.
        Assert.All(textField.Parameters, parameter => Assert.Empty(parameter.Options));
    }

    [Fact]
    public void SearchPublicComponentsMatchesParameterOrTypeNameAndBlankReturnsAll()
    {
        Assert.Equal(
            "TextField<T>",
            Assert.Single(MuiBlazorTools.SearchPublicComponents("valuechanged")).Name);
        // Only TextField's full type name contains "MuiBlazor.Inputs"; "WF.MuiBlazor.Button" does
        // not, so one result.
        Assert.Equal(
            "TextField<T>",
            Assert.Single(MuiBlazorTools.SearchPublicComponents("MuiBlazor.Inputs")).Name);
        Assert.Equal(2, MuiBlazorTools.SearchPublicComponents(" ").Count);
    }

    [Fact]
    public void GetComponentApiFindsNamesWithOrWithoutTypeParameter()
    {
        // A lowercase name without "<T>" still resolves to the generic component.
        Assert.Equal("TextField<T>", MuiBlazorTools.GetComponentApi("textfield").Name);
        Assert.Equal("TextField<T>", MuiBlazorTools.GetComponentApi("TextField<T>").Name);
    }

    [Theory]
    [InlineData("nosuch")]
    [InlineData(" ")]
    public void GetComponentApiRejectsUnknownOrBlankNames(string name)
        => Assert.ThrowsAny<ArgumentException>(() => MuiBlazorTools.GetComponentApi(name));
}

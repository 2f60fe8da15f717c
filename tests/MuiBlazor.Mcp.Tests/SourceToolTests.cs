/*
 * Each test gets a new folder in a temp directory and points MUIBLAZOR_COMPONENTS_PATH at it. The
 * tests then check the .razor tools: listing, searching, and fetching markup with any code-behind.
 * xUnit builds the class anew for each test and calls Dispose after it, so every test starts from
 * the same four files. The files cover a root-level component, one nested two folders deep, one
 * code-behind, and an underscore file that must be skipped.
 */
namespace MuiBlazor.Mcp.Tests;

/// <summary>
/// The .razor tools on a source folder that each test writes and points MUIBLAZOR_COMPONENTS_PATH
/// at.
/// </summary>
[Collection(ComponentsPathCollection.Name)]
public sealed class SourceToolTests : IDisposable
{
    /// <summary>
    /// The field initializer runs before the constructor body, so the folder exists before files
    /// are written into it.
    /// </summary>
    private readonly string _root = Directory.CreateTempSubdirectory("muiblazor-").FullName;

    public SourceToolTests()
    {
        // One call creates both Inputs and Inputs/Text.
        Directory.CreateDirectory(Path.Combine(_root, "Inputs", "Text"));
        File.WriteAllText(Path.Combine(_root, "_Imports.razor"), "@namespace WF.MuiBlazor");
        File.WriteAllText(Path.Combine(_root, "Alert.razor"), "<div>@Message</div>");
        File.WriteAllText(Path.Combine(_root, "Alert.razor.cs"), "partial class Alert { }");
        File.WriteAllText(Path.Combine(_root, "Inputs", "Text", "TextField.razor"), "<input />");
        // The variable is set only after every file is in place.
        Environment.SetEnvironmentVariable("MUIBLAZOR_COMPONENTS_PATH", _root);
    }

    public void Dispose()
    {
        // Clearing the variable before deleting the folder keeps a stale path from leaking into
        // the next test in the collection.
        Environment.SetEnvironmentVariable("MUIBLAZOR_COMPONENTS_PATH", null);
        Directory.Delete(_root, recursive: true);
    }

    /// <summary>
    /// A root-level file gets the category "General", a nested file gets its folder path with
    /// forward slashes, and CodeBehind is null when there is no .razor.cs.
    /// </summary>
    [Fact]
    public void ListComponentsGivesCategoriesAndCodeBehindAndSkipsUnderscoreFiles()
        => Assert.Equal(
            [
                new ComponentSummary("Alert", "General", "Alert.razor", "Alert.razor.cs"),
                new ComponentSummary("TextField", "Inputs/Text", "Inputs/Text/TextField.razor", null),
            ],
            MuiBlazorTools.ListComponents());

    [Fact]
    public void SearchComponentsMatchesNameOrCategoryAndBlankReturnsAll()
    {
        // Category and name matching both ignore case: "general" finds Alert and "FIELD" finds
        // TextField.
        Assert.Equal("Alert", Assert.Single(MuiBlazorTools.SearchComponents("general")).Name);
        Assert.Equal("TextField", Assert.Single(MuiBlazorTools.SearchComponents("FIELD")).Name);
        // A null query is treated like a blank one and returns both components.
        Assert.Equal(2, MuiBlazorTools.SearchComponents(null).Count);
    }

    [Fact]
    public void GetComponentReturnsMarkupAndCodeBehindWhenThereIsOne()
    {
        ComponentDetails alert = MuiBlazorTools.GetComponent("alert");
        Assert.Equal("<div>@Message</div>", alert.Markup);
        Assert.Equal("partial class Alert { }", alert.CodeBehind);

        ComponentDetails textField = MuiBlazorTools.GetComponent("TextField");
        Assert.Equal("<input />", textField.Markup);
        Assert.Null(textField.CodeBehind);
    }

    [Theory]
    [InlineData("nosuch")]
    [InlineData(" ")]
    public void GetComponentRejectsUnknownOrBlankNames(string name)
        => Assert.ThrowsAny<ArgumentException>(() => MuiBlazorTools.GetComponent(name));

    [Fact]
    public void SameNameInTwoFoldersIsAnErrorRatherThanAGuess()
    {
        // A second Alert.razor under Inputs makes the name ambiguous. That gives
        // InvalidOperationException, unlike the ArgumentException for unknown names.
        File.WriteAllText(Path.Combine(_root, "Inputs", "Alert.razor"), "<p />");

        Assert.Throws<InvalidOperationException>(() => MuiBlazorTools.GetComponent("Alert"));
    }

    [Fact]
    public void MissingFolderIsAnError()
    {
        // This overrides the constructor's value and Dispose still clears it. A path that does not
        // exist fails at list time instead of falling back to another folder.
        Environment.SetEnvironmentVariable("MUIBLAZOR_COMPONENTS_PATH", Path.Combine(_root, "missing"));

        Assert.Throws<DirectoryNotFoundException>(() => MuiBlazorTools.ListComponents());
    }
}

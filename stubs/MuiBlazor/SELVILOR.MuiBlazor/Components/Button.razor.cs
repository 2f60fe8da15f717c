// A stand-in for the component library's Button: a few parameters for the public-API tools.
using Microsoft.AspNetCore.Components;

namespace WF.MuiBlazor;

public enum Color
{
    Primary,
    Secondary,
    Error,
}

public partial class Button
{
    [Parameter]
    public Color? Color { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public string? AriaLabel { get; set; }

    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    [Parameter]
    public EventCallback OnClick { get; set; }
}

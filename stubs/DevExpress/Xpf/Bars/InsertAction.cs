// Stand-in for the DevExpress WPF bars: a menu customization that adds its Content to the menu.
using System.Windows.Markup;

namespace DevExpress.Xpf.Bars;

[ContentProperty(nameof(Content))]
[RuntimeNameProperty(nameof(Name))]
public class InsertAction
{
    public string Name { get; set; } = "";

    public object? Content { get; set; }
}

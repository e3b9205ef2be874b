using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Markets.Views;

/// <summary>
/// UI control for grid display settings
/// </summary>
[ExcludeFromCodeCoverage] // nothing to unit test here
public partial class GridDisplaySettingsControl : UserControl
{
    /// <summary>
    /// Only loads the XAML. This control has no code-behind logic of its own.
    /// </summary>
    public GridDisplaySettingsControl()
    {
        InitializeComponent();
    }
}

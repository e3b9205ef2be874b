/*
 * Code-behind for the release notes control; the constructor only loads its XAML, and coverage
 * excludes it.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.ToolBar.Info.Controls;

/// <summary>
/// Interaction logic for ReleaseNotesControl.xaml
/// </summary>
[ExcludeFromCodeCoverage]
public partial class ReleaseNotesControl : UserControl
{
    public ReleaseNotesControl()
    {
        InitializeComponent();
    }
}

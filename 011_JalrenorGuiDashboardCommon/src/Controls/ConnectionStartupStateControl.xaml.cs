/*
 * Code-behind for a XAML user control; its constructor only loads the markup through
 * InitializeComponent.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Common.Controls;

/// <summary>
/// Interaction logic for ConnectionStartupStateControl.xaml
/// </summary>
[ExcludeFromCodeCoverage]
public partial class ConnectionStartupStateControl : UserControl
{
    public ConnectionStartupStateControl()
    {
        InitializeComponent();
    }
}

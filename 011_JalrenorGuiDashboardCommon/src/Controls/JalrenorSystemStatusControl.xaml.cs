/*
 * Code-behind for a XAML user control; its constructor only calls InitializeComponent.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Common.Controls;

[ExcludeFromCodeCoverage]
public partial class JalrenorSystemStatusControl : UserControl
{
    public JalrenorSystemStatusControl()
    {
        InitializeComponent();
    }
}

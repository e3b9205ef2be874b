/*
 * Code-behind for a WPF user control whose constructor only loads its XAML-defined content.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Controls;

[ExcludeFromCodeCoverage]
public partial class ScratchPadHelpControl : UserControl
{
    public ScratchPadHelpControl()
    {
        InitializeComponent();
    }
}

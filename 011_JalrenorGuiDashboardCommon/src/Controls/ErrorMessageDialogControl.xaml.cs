/*
 * Code-behind for a XAML user control that only loads its markup.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Common.Controls;

[ExcludeFromCodeCoverage]
public partial class ErrorMessageDialogControl : UserControl
{
    public ErrorMessageDialogControl()
    {
        InitializeComponent();
    }
}

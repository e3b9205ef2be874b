/*
 * Code-behind of a WPF UserControl registered as a singleton; its constructor only loads the XAML
 * content.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Admin.CalendarMaintenance.Views;

/// <summary>
/// Shown by the CalendarAdminPage.
/// </summary>
[ExcludeFromCodeCoverage]
public partial class CalendarAdminView : UserControl
{
    public CalendarAdminView()
    {
        InitializeComponent();
    }
}

/*
 * A WPF user control with no logic of its own; InitializeComponent builds its content from XAML.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Admin.UserMaintenance.Views;

/// <summary>
/// Shown by the UserAdminPage.
/// </summary>
[ExcludeFromCodeCoverage]
public partial class UserAdminView : UserControl
{
    public UserAdminView()
    {
        InitializeComponent();
    }
}

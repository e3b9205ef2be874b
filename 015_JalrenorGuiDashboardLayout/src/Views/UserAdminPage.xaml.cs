/*
 * Code-behind for the user admin page; the constructor only loads the XAML and sets no
 * DataContext.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Views
{
  /// <summary>
  /// Interaction logic for UserAdminPage.xaml
  /// </summary>
  [ExcludeFromCodeCoverage]
  public partial class UserAdminPage : UserControl
  {
    public UserAdminPage()
    {
      InitializeComponent();
    }
  }
}

using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Views
{
  /// <summary>
  /// Interaction logic for DashboardPage8.xaml
  /// </summary>
  [ExcludeFromCodeCoverage]
  public partial class DashboardPage8 : UserControl
  {
    public DashboardPage8()
    {
      // All of the page is defined in XAML; this only loads it.
      InitializeComponent();
    }
  }
}

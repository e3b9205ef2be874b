/*
 * Code-behind for the manual curve maintenance page, which holds no logic beyond loading its XAML
 * through InitializeComponent.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Views
{
  /// <summary>
  /// Interaction logic for ManualCurveMaintenancePage.xaml
  /// </summary>
  [ExcludeFromCodeCoverage]
  public partial class ManualCurveMaintenancePage : UserControl
  {
    public ManualCurveMaintenancePage()
    {
      InitializeComponent();
    }
  }
}

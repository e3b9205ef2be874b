/*
 * Code-behind for the FX curve maintenance page, whose constructor just calls InitializeComponent
 * to build the XAML-defined content.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Views
{
  /// <summary>
  /// Interaction logic for FxCurveMaintenancePage.xaml
  /// </summary>
  [ExcludeFromCodeCoverage]
  public partial class FxCurveMaintenancePage : UserControl
  {
    public FxCurveMaintenancePage()
    {
      InitializeComponent();
    }
  }
}

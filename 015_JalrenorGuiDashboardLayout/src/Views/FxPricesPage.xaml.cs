/*
 * Code-behind for the FX prices page; construction only runs InitializeComponent and assigns no
 * DataContext itself.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Views
{
  /// <summary>
  /// Interaction logic for FxPricesPage.xaml
  /// </summary>
  [ExcludeFromCodeCoverage]
  public partial class FxPricesPage : UserControl
  {
    public FxPricesPage()
    {
      InitializeComponent();
    }
  }
}

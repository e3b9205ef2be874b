/*
 * Code-behind for the FX premiums page, whose constructor only builds the XAML content; the class
 * is excluded from coverage measurement.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Views
{
  /// <summary>
  /// Interaction logic for FxPremiumsPage.xaml
  /// </summary>
  [ExcludeFromCodeCoverage]
  public partial class FxPremiumsPage : UserControl
  {
    public FxPremiumsPage()
    {
      InitializeComponent();
    }
  }
}

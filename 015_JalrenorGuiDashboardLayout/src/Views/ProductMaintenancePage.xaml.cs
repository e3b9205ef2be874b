/*
 * Code-behind for the product maintenance page, with a parameterless constructor that only
 * initializes the XAML-defined components.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Views
{
  /// <summary>
  /// Interaction logic for ProductMaintenancePage.xaml
  /// </summary>
  [ExcludeFromCodeCoverage]
  public partial class ProductMaintenancePage : UserControl
  {
    public ProductMaintenancePage()
    {
      InitializeComponent();
    }
  }
}

/*
 * Code-behind for the formula curve maintenance page: its constructor only loads the XAML layout
 * and sets no DataContext here.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Views
{
  /// <summary>
  /// Interaction logic for FormulaCurveMaintenancePage.xaml
  /// </summary>
  [ExcludeFromCodeCoverage]
  public partial class FormulaCurveMaintenancePage : UserControl
  {
    public FormulaCurveMaintenancePage()
    {
      InitializeComponent();
    }
  }
}

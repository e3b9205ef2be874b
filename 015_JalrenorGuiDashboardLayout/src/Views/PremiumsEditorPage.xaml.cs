/*
 * Code-behind for the premiums editor page; the constructor loads the XAML markup, and the type is
 * marked ExcludeFromCodeCoverage.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Views
{
  /// <summary>
  /// Interaction logic for PremiumsEditorPage.xaml
  /// </summary>
  [ExcludeFromCodeCoverage]
  public partial class PremiumsEditorPage : UserControl
  {
    public PremiumsEditorPage()
    {
      InitializeComponent();
    }
  }
}

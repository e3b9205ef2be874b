/*
 * Code-behind for the publication control page; its only behaviour is InitializeComponent, which
 * builds the control from XAML.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.Layout.Views
{
  /// <summary>
  /// Interaction logic for PublicationControlPage.xaml
  /// </summary>
  [ExcludeFromCodeCoverage]
  public partial class PublicationControlPage : UserControl
  {
    public PublicationControlPage()
    {
      InitializeComponent();
    }
  }
}

/*
 * Code-behind for the markets toolbar view. Its DataContext is taken from the injected
 * controller's view model before the XAML loads.
 */
using System.Diagnostics.CodeAnalysis;
using Jalrenor.Gui.Dashboard.ToolBar.Markets.Controllers;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.ToolBar.Markets.Views
{
    [ExcludeFromCodeCoverage]
    public partial class MarketsToolBarView : UserControl
    {
        public MarketsToolBarView(IMarketsToolBarController controller)
        {
            DataContext = controller.ViewModel;

            InitializeComponent();
        }
    }
}

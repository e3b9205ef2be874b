/*
 * Code-behind for the spread adjustment view, whose bindings read the view model of the injected
 * controller.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using Jalrenor.Gui.Dashboard.ToolBar.SpreadAdjustment.Controllers;

namespace Jalrenor.Gui.Dashboard.ToolBar.SpreadAdjustment.Views
{
    /// <summary>
    /// Interaction logic for SpreadAdjustmentView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class SpreadAdjustmentView : UserControl
    {
        public SpreadAdjustmentView(ISpreadAdjustmentViewModelController controller)
        {
            // Set before InitializeComponent so the bindings built from the XAML find the view
            // model at once.
            DataContext = controller.ViewModel;
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a WPF user control whose bindings read the view model of an injected controller.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Controllers;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Views
{
    /// <summary>
    /// Interaction logic for EomRollToolBarView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class EomRollToolBarView : UserControl
    {
        public EomRollToolBarView(IEomRollToolBarViewModelController controller)
        {
            // Set before InitializeComponent so the bindings built from the XAML see the view
            // model at once.
            DataContext = controller.ViewModel;
            InitializeComponent();
        }
    }
}

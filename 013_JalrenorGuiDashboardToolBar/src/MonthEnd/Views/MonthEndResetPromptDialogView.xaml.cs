/*
 * Code-behind for a WPF prompt dialog control whose bindings read the view model of an injected
 * controller.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Controllers;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Views
{
    /// <summary>
    /// Interaction logic for MonthEndResetPromptDialogView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class MonthEndResetPromptDialogView : UserControl
    {
        public MonthEndResetPromptDialogView(IMonthEndResetPromptDialogViewModelController controller)
        {
            // Set before InitializeComponent so the bindings built from the XAML find the view
            // model at once.
            DataContext = controller.ViewModel;
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for the tool bar's progress area. It binds to the controller's view model before
 * loading its markup.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using Jalrenor.Gui.Dashboard.Layout.Controllers;

namespace Jalrenor.Gui.Dashboard.Layout.Controls;

[ExcludeFromCodeCoverage]
public partial class ToolBarMenuProgressControl : UserControl
{
    public ToolBarMenuProgressControl(IToolBarMenuProgressViewModelController controller)
    {
        DataContext = controller.ViewModel;
        InitializeComponent();
    }
}

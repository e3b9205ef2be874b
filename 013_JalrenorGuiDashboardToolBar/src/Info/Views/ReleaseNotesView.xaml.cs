/*
 * Code-behind for the release-notes view. The injected controller's view model becomes the
 * DataContext before InitializeComponent loads the XAML.
 */
using Jalrenor.Gui.Dashboard.ToolBar.Info.Controllers;
using Jalrenor.Gui.Dashboard.ToolBar.Info.ViewModels;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.ToolBar.Info.Views
{
    [ExcludeFromCodeCoverage]
    public partial class ReleaseNotesView : UserControl
    {
        public ReleaseNotesView(IReleaseNotesViewModelController controller)
        {
            DataContext = controller.ViewModel;

            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a control whose data context is the view model taken from the injected
 * controller, assigned before the markup loads through InitializeComponent.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using Jalrenor.Gui.Dashboard.Common.Controllers;

namespace Jalrenor.Gui.Dashboard.Common.View
{
    [ExcludeFromCodeCoverage]
    public partial class ConnectionStartupStateView : UserControl
    {
        public ConnectionStartupStateView(IConnectionStartupStateController controller)
        {
            DataContext = controller.ViewModel;

            InitializeComponent();
        }
    }
}

/*
 * Binds the approvals view to the injected controller's view model; DataContext is set before
 * InitializeComponent, so bindings created while loading already see it.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Controllers;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Views
{
	[ExcludeFromCodeCoverage]
	public partial class CurveApprovalsView : UserControl
	{
		public CurveApprovalsView(ICurveApprovalsController controller)
		{
			DataContext = controller.ViewModel;

			InitializeComponent();
		}
	}
}

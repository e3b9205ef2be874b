/*
 * Binds the navigation frame to the injected navigation controller's view model, assigning
 * DataContext before InitializeComponent so the XAML bindings resolve against it at once.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Controllers;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Views
{
	[ExcludeFromCodeCoverage]
	public partial class CurveApprovalsNavigationFrame : UserControl
	{
		public CurveApprovalsNavigationFrame(ICurveApprovalsNavigationController controller)
		{
			DataContext = controller.ViewModel;

			InitializeComponent();
		}
	}
}

/*
 * Code-behind for the approvals control; it only loads its XAML layout and sets no data context.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Views
{
	[ExcludeFromCodeCoverage]
	public partial class CurveApprovalsControl : UserControl
	{
		public CurveApprovalsControl()
		{
			InitializeComponent();
		}
	}
}

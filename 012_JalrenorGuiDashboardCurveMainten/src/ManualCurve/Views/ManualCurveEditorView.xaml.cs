/*
 * Code-behind for the editor view; it takes the controller's ViewModel as DataContext before
 * loading the XAML, so bindings made during InitializeComponent already resolve against that view
 * model.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Controllers;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Views
{
    [ExcludeFromCodeCoverage]
    public partial class ManualCurveEditorView : UserControl
    {
        public ManualCurveEditorView(IManualCurveEditorController controller)
        {
            DataContext = controller.ViewModel;
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for the FX curve editor view, which binds the view to the view model held by the
 * injected controller.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Controllers;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Views
{
    /// <summary>
    /// Interaction logic for FxCurveEditorView.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class FxCurveEditorView : UserControl
    {
        public FxCurveEditorView(IFxCurveEditorController controller)
        {
            // DataContext is set before InitializeComponent, so XAML bindings resolve against the
            // view model from the start.
            DataContext = controller.ViewModel;
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for the formula curve editor view; it takes its data context from the injected
 * controller's view model.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Controllers;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Views
{
    [ExcludeFromCodeCoverage]
    public partial class FormulaCurveEditorView : UserControl
    {
        public FormulaCurveEditorView(IFormulaCurveEditorController controller)
        {
            // DataContext is set before InitializeComponent so that bindings resolve against the
            // view model as soon as they are created.
            DataContext = controller.ViewModel;
            InitializeComponent();
        }
    }
}

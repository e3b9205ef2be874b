/*
 * Code-behind for the formula curve editor control; it only loads its XAML and is excluded from
 * code coverage.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Views
{
    [ExcludeFromCodeCoverage]
    public partial class FormulaCurveEditorControl : UserControl
    {
        public FormulaCurveEditorControl()
        {
            InitializeComponent();
        }
    }
}

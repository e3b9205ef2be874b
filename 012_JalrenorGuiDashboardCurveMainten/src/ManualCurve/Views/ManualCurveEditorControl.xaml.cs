/*
 * Code-behind for a XAML user control that only loads its markup, and it is marked to be left out
 * of code-coverage counts.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Views
{
    [ExcludeFromCodeCoverage]
    public partial class ManualCurveEditorControl : UserControl
    {
        public ManualCurveEditorControl()
        {
            InitializeComponent();
        }
    }
}

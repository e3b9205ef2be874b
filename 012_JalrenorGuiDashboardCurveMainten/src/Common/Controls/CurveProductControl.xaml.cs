/*
 * Code-behind for the CurveProductControl view. The constructor only calls InitializeComponent,
 * which builds the control from its XAML markup. The class is excluded from code coverage.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Controls
{
    /// <summary>
    /// Interaction logic for CurveProductControl.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class CurveProductControl : UserControl
    {
        public CurveProductControl()
        {
            InitializeComponent();
        }
    }
}

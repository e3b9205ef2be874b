/*
 * Code-behind for the currency editor control, which only loads its XAML layout and is left out of
 * code coverage.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.FxCurve.Views
{
    /// <summary>
    /// Interaction logic for CurrencyEditorControl.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class CurrencyEditorControl : UserControl
    {
        public CurrencyEditorControl() => InitializeComponent();
    }
}

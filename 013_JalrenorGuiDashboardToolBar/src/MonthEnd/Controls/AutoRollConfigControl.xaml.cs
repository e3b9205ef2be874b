/*
 * WPF user control code-behind whose constructor only loads the paired XAML through
 * InitializeComponent.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Controls
{
    [ExcludeFromCodeCoverage]
    public partial class AutoRollConfigControl : UserControl
    {
        public AutoRollConfigControl()
        {
            InitializeComponent();
        }
    }
}

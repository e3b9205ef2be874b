/*
 * Code-behind for a WPF user control whose constructor only calls InitializeComponent to load its
 * XAML.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Controls
{
    [ExcludeFromCodeCoverage]
    public partial class RollPricesDialogControl : UserControl
    {
        public RollPricesDialogControl()
        {
            InitializeComponent();
        }
    }
}

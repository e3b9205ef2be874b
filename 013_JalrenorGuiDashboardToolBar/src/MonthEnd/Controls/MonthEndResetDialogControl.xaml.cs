/*
 * Code-behind for a WPF user control whose constructor only loads its XAML through
 * InitializeComponent.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Controls
{
    [ExcludeFromCodeCoverage]
    public partial class MonthEndResetDialogControl : UserControl
    {
        public MonthEndResetDialogControl()
        {
            InitializeComponent();
        }
    }
}

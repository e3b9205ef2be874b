/*
 * WPF user control code-behind with a constructor that only loads the matching XAML through
 * InitializeComponent, nothing more.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Controls
{
    [ExcludeFromCodeCoverage]
    public partial class RollPricesPromptDialogControl : UserControl
    {
        public RollPricesPromptDialogControl()
        {
            InitializeComponent();
        }
    }
}

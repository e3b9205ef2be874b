/*
 * WPF user control code-behind with a constructor that only calls InitializeComponent to load the
 * paired XAML.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Controls
{
    [ExcludeFromCodeCoverage]
    public partial class MonthEndResetPromptDialogControl : UserControl
    {
        public MonthEndResetPromptDialogControl()
        {
            InitializeComponent();
        }
    }
}

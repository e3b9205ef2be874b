/*
 * WPF user control code-behind; the constructor does nothing beyond loading the XAML via
 * InitializeComponent.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Controls
{
    [ExcludeFromCodeCoverage]
    public partial class RollPricesControl : UserControl
    {
        public RollPricesControl()
        {
            InitializeComponent();
        }
    }
}

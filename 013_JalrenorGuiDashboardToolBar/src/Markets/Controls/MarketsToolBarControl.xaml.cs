/*
 * Code-behind that only loads the markets toolbar control's XAML layout.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.ToolBar.Markets.Controls
{
    [ExcludeFromCodeCoverage]
    public partial class MarketsToolBarControl : UserControl
    {
        public MarketsToolBarControl()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a WPF user control that only loads its XAML and sets no DataContext, so its
 * bindings use the one inherited from its parent.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace Jalrenor.Gui.Dashboard.ToolBar.SpreadAdjustment.Controls
{
    /// <summary>
    /// Interaction logic for SpreadAdjustmentControl.xaml
    /// </summary>
    [ExcludeFromCodeCoverage]
    public partial class SpreadAdjustmentControl : UserControl
    {
        public SpreadAdjustmentControl()
        {
            InitializeComponent();
        }
    }
}

/*
 * Hosts the price grid view and filters its context menus. For a column menu whose column data
 * context is a ColumnInfo of any type other than LivePrice, it marks the event handled, which
 * stops the grid from showing that menu.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using Jalrenor.Gui.Markets.Common.Common;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Views
{
    [ExcludeFromCodeCoverage]
    public partial class PriceGridControl : UserControl
    {
        public PriceGridControl()
        {
            InitializeComponent();
        }

        private void DataViewBase_OnShowGridMenu(object sender, GridMenuEventArgs e)
        {
            if (e.MenuType != GridMenuType.Column)
                return;

            if (e.MenuInfo.Column.DataContext is not ColumnInfo columnInfo)
                return; 

            if (columnInfo.ColumnType != ColumnType.LivePrice)
                e.Handled = true;
        }
    }
}

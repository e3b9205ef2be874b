using System.Diagnostics.CodeAnalysis;
using System.Windows;
using DevExpress.Xpf.Grid;
using Jalrenor.Gui.Common.PriceGrid.ViewModels;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Behaviors;

/// <summary>
/// Attached property that passes the grid's selected cells to a command as the rows they belong to.
/// </summary>
[ExcludeFromCodeCoverage]
public static class GridCellSelectedBehavior
{
    public static readonly DependencyProperty SelectedCellsCommandProperty = DependencyProperty.RegisterAttached(
        "SelectedCellsCommand",
        typeof(DelegateCommand<IList<DailyPriceRowViewModel>>),
        typeof(GridCellSelectedBehavior),
        new UIPropertyMetadata(null, OnSelectedCellsCommandChanged));

    public static DelegateCommand<IList<DailyPriceRowViewModel>>? GetSelectedCellsCommand(DependencyObject target)
    {
        return (DelegateCommand<IList<DailyPriceRowViewModel>>?)target.GetValue(SelectedCellsCommandProperty);
    }

    public static void SetSelectedCellsCommand(DependencyObject target, DelegateCommand<IList<DailyPriceRowViewModel>>? value)
    {
        target.SetValue(SelectedCellsCommandProperty, value);
    }

    private static void OnSelectedCellsCommandChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs args)
    {
        // Only a GridControl gets the selection handler. On any other element the value is stored
        // and has no effect.
        if (dependencyObject is not GridControl gridControl)
        {
            return;
        }

        gridControl.SelectionChanged += (_, _) =>
        {
            // Row handles are mapped to list indexes, so selection is ignored unless the items source is
            // a list of daily price rows.
            if (gridControl.ItemsSource is not IList<DailyPriceRowViewModel> items)
            {
                return;
            }

            // Several cells in one row add that row once per cell. List indexes below zero or at or
            // past the item count are dropped, so an empty selection sends an empty list.
            var selectedRows = ((TreeListView)gridControl.View).GetSelectedCells()
                .Select(cell => gridControl.GetRowListIndex(cell.RowHandle))
                .Where(h => h >= 0 && h < items.Count)
                .Select(h => items[h])
                .ToList();

            GetSelectedCellsCommand(gridControl)?.Execute(selectedRows);
        };
    }
}

/*
 * Wraps the injected row data source with filtered views and trimming of the grid's tail. The
 * Connect methods return change-set streams limited to business days, or to business days plus
 * weekly tenor rows. BusinessDayRows takes a one-off list. The remove methods find a cut index in
 * the current item order and pass it to RemoveItemsFromIndex.
 */
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using DynamicData;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.DataSource;

internal class DailyPriceRowDataSourceService : IDailyPriceRowDataSourceService
{
    [Inject]
    public IDailyPriceRowDataSource DataSource { get; set; } = null!;

    public IObservable<IChangeSet<DailyPriceRowViewModel>> ConnectBusinessDays()
    {
        return DataSource.Connect(i => i.IsBusinessDay);
    }

    public IObservable<IChangeSet<DailyPriceRowViewModel>> ConnectWeeksAndBusinessDays()
    {
        return DataSource.Connect(i => i.IsBusinessDay || i.IsWeeklyTenor);
    }

    public List<DailyPriceRowViewModel> BusinessDayRows()
    {
        return DataSource.Items().Where(i => i.IsBusinessDay).ToList();
    }

    public void RemoveNewRows()
    {
        var rows = DataSource.Items().ToList();

        // Only the first new row matters; with none, nothing is removed.
        var newRow = rows.Find(row => row.IsNewRow);

        if (newRow == null)
        {
            return;
        }

        var newRowIndex = rows.IndexOf(newRow);

        DataSource.RemoveItemsFromIndex(newRowIndex);
    }

    public void RemoveExcessRows()
    {
        var rows = DataSource.Items().ToList();

        var newRow = rows.Find(row => row.IsNewRow);

        var extendedEmptyBusinessDay = GetFirstEmptyExtendedRowIndex(rows);

        if (newRow == null)
        {
            if (extendedEmptyBusinessDay == -1)
            {
                return;
            }

            DataSource.RemoveItemsFromIndex(extendedEmptyBusinessDay);
            return;
        }

        if (extendedEmptyBusinessDay == -1)
        {
            var first = rows.IndexOf(newRow);
            DataSource.RemoveItemsFromIndex(first);
            return;
        }

        // When both a new row and an empty extended row exist, the lower index wins. Example: a
        // new row at 12 and an empty extended business day at 9 cut at 9.
        var minimumIndexToRemove = Math.Min(rows.IndexOf(newRow), extendedEmptyBusinessDay);
        DataSource.RemoveItemsFromIndex(minimumIndexToRemove);
    }

    private static int GetFirstEmptyExtendedRowIndex(IList<DailyPriceRowViewModel> priceRows)
    {
        var firstRowToRemove = priceRows.FirstOrDefault(CanRemoveRow);

        if (firstRowToRemove == null)
        {
            return -1;
        }

        var rowIndex = priceRows.IndexOf(firstRowToRemove);

        if (rowIndex == 0)
        {
            return rowIndex;
        }

        // A weekly tenor just before the removable row is included, so a week header is not left
        // without its days. Example: removable row at 8 and weekly at 7 returns 7.
        var prevRow = priceRows[rowIndex - 1];

        if (prevRow.IsWeeklyTenor)
        {
            return rowIndex - 1;
        }

        // Without a Monday Weekly Tenor in between, take the current row.
        return rowIndex;
    }

    private static bool CanRemoveRow(DailyPriceRowViewModel row)
    {
        // A row can be removed only if it is an extended business day with no server mid price and
        // no server bid or ask margin.
        return row is { IsExtended: true, IsBusinessDay: true } &&
               row.Model().MidPriceServer is null &&
               row.TenorPremium.BidMargin.Margin.ServerValue is null &&
               row.TenorPremium.AskMargin.Margin.ServerValue is null;
    }
}

/*
 * Applies a list of row envelopes to a tenor price row data source as incremental edits wherever
 * possible. With no Retain envelope the source is rebuilt, or cleared when nothing is added.
 * Otherwise only the run of changed envelopes before the first Retain and the run after the last
 * Retain are applied, as an insert or trim at the front and an append or trim at the back.
 * Retained rows and anything between them are left untouched. Within one run, additions and
 * deletions may not be mixed.
 */
using DynamicData;
using Jalrenor.Gui.Markets.Common.Services.DataSource;
using Jalrenor.Gui.PriceGrid.Common;

namespace Jalrenor.Gui.PriceGrid.Services.DataSource;

internal class TenorPriceRowDataSourceService : ITenorPriceRowDataSourceService
{
    public void UpdateDataSourceItems(ITenorPriceRowDataSource dataSource, List<TenorPriceRowEnvelope> tenorPriceRowEnvelopes)
    {
        // An empty list also passes this test and ends in Clear.
        if (tenorPriceRowEnvelopes.TrueForAll(env => env.RefreshStatus is not RowRefreshStatus.Retain))
        {
            RefreshWithNoRetentions(dataSource, tenorPriceRowEnvelopes);
            return;
        }

        // A leading run exists only when the first envelope is not Retain. The same holds for the
        // last envelope and a trailing run below.
        if (tenorPriceRowEnvelopes[0].RefreshStatus != RowRefreshStatus.Retain)
        {
            InsertOrRemoveItemsFromStart(dataSource, tenorPriceRowEnvelopes);
        }

        if (tenorPriceRowEnvelopes[^1].RefreshStatus != RowRefreshStatus.Retain)
        {
            AddOrRemoveItemsFromEnd(dataSource, tenorPriceRowEnvelopes);
        }
    }

    private static void RefreshWithNoRetentions(ITenorPriceRowDataSource dataSource, IEnumerable<TenorPriceRowEnvelope> tenorPriceRowEnvelopes)
    {
        // Delete envelopes are simply dropped here, because the rebuild replaces every item.
        var tenorPriceRows = tenorPriceRowEnvelopes.Where(env => env.RefreshStatus == RowRefreshStatus.Add).Select(env => env.TenorPriceRow).ToList();

        if (tenorPriceRows.Count > 0)
        {
            dataSource.RefreshItems(tenorPriceRows);
        }
        else
        {
            dataSource.Clear();
        }
    }

    private static void InsertOrRemoveItemsFromStart(ITenorPriceRowDataSource dataSource,
        IEnumerable<TenorPriceRowEnvelope> tenorPriceRowEnvelopes)
    {
        // Takes the envelopes before the first Retain, keeping their order.
        var deltaEnvelopes = tenorPriceRowEnvelopes.TakeWhile(env => env.RefreshStatus != RowRefreshStatus.Retain).ToList();

        if (deltaEnvelopes.TrueForAll(e => e.RefreshStatus == RowRefreshStatus.Add))
        {
            var tenorPriceRows = deltaEnvelopes.Select(e => e.TenorPriceRow).ToList();
            // Inserting the whole batch at index 0 keeps the new rows in envelope order ahead of
            // the existing ones.
            dataSource.InsertItems(tenorPriceRows, index: 0);
        }
        else if (deltaEnvelopes.TrueForAll(e => e.RefreshStatus == RowRefreshStatus.Delete))
        {
            // Finds the last row to delete in the current items by tenor and passes its index plus
            // one. Example: if that row sits at index 1, the call is RemoveItemsFromStart(2).
            // First throws if no item has that tenor.
            var lastDeleted = deltaEnvelopes[^1].TenorPriceRow.TenorValue;
            var last = dataSource.Items().First(i => i.TenorValue == lastDeleted);
            var lastIndex = dataSource.Items().IndexOf(last);
            dataSource.RemoveItemsFromStart(lastIndex + 1);
        }
        else
        {
            // A run that mixes Add and Delete envelopes has no single front edit, so it is
            // rejected.
            throw new InvalidOperationException("Cannot have row deletions and additions in same sequence");
        }
    }

    private static void AddOrRemoveItemsFromEnd(ITenorPriceRowDataSource dataSource, List<TenorPriceRowEnvelope> tenorPriceRowEnvelopes)
    {
        var lastRetain = tenorPriceRowEnvelopes.Last(env => env.RefreshStatus == RowRefreshStatus.Retain);
        var indexOfLastRetain = tenorPriceRowEnvelopes.IndexOf(lastRetain);
        // Takes the envelopes after the last Retain. Example: 5 envelopes with the last Retain at
        // index 2 give GetRange(3, 2).
        var deltaEnvelopes = tenorPriceRowEnvelopes.GetRange(indexOfLastRetain + 1, tenorPriceRowEnvelopes.Count - indexOfLastRetain - 1);

        if (deltaEnvelopes.TrueForAll(e => e.RefreshStatus == RowRefreshStatus.Add))
        {
            var tenorPriceRows = deltaEnvelopes.Select(e => e.TenorPriceRow).ToList();
            dataSource.AddItems(tenorPriceRows);
        }
        else if (deltaEnvelopes.TrueForAll(e => e.RefreshStatus == RowRefreshStatus.Delete))
        {
            // Finds the first row to delete by tenor and removes from its index onward. Example:
            // the first deleted row at index 7 gives RemoveItemsFromIndex(7).
            var firstDeleted = deltaEnvelopes[0].TenorPriceRow.TenorValue;
            var first = dataSource.Items().First(i => i.TenorValue == firstDeleted);
            var firstIndex = dataSource.Items().IndexOf(first);
            dataSource.RemoveItemsFromIndex(firstIndex);
        }
        else
        {
            throw new InvalidOperationException("Cannot have row deletions and additions in same sequence");
        }
    }
}

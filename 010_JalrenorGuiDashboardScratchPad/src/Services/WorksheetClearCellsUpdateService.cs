/*
 * Works out which cells in a target row span lie outside the new price bindings in each bound
 * column and must be cleared. For each new binding, one range covers the rows from the target top
 * to just above the binding's first row. Another covers the rows from just below its last price to
 * the target bottom. The ranges below come first in the result.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services;

internal class WorksheetClearCellsUpdateService : IWorksheetClearCellsUpdateService
{
    public WorksheetClearCellsUpdate GetWorksheetClearCellsUpdate(
        int worksheetId, int targetTopRowIndex, int targetBottomRowIndex,
        Dictionary<CellPoint, IList<TenorPriceCell>> cellRangesToAdd)
    {
        // Example: with a target of rows 2 to 10 and a binding at row 4 with 3 prices, the range
        // above is rows 2 to 3. The last price is on row 6, so the range below is rows 7 to 10.
        var rangesAbove = cellRangesToAdd.Keys
            .Where(cp => cp.RowIndex > targetTopRowIndex)
            .Select(cp => new ColumnCellRange(cp.ColumnIndex, targetTopRowIndex, cp.RowIndex - 1));


        var rangesBelow = cellRangesToAdd
            .Where(cp => LastPriceIndex(cp) < targetBottomRowIndex)
            .Select(cp => new ColumnCellRange(cp.Key.ColumnIndex, LastPriceIndex(cp) + 1, targetBottomRowIndex));


        var rangesToClear = Combine(rangesBelow, rangesAbove);


        return new WorksheetClearCellsUpdate(worksheetId, rangesToClear);
    }

    /// <summary>
    /// The last row is the start row plus the count minus one. For an empty list it is the row
    /// above the start.
    /// </summary>
    private static int LastPriceIndex(KeyValuePair<CellPoint, IList<TenorPriceCell>> kvp)
    {
        return kvp.Key.RowIndex + kvp.Value.Count - 1;
    }

    private static List<ColumnCellRange> Combine(IEnumerable<ColumnCellRange> first,
        IEnumerable<ColumnCellRange> second)
    {
        // Both lazy queries are evaluated once here into a single list.
        var combined = first.ToList();
        combined.AddRange(second);

        return combined;
    }
}

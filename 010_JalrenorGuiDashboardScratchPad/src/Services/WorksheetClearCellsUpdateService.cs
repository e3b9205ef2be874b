using System.Collections.Generic;
using System.Linq;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services;

internal class WorksheetClearCellsUpdateService : IWorksheetClearCellsUpdateService
{
    /// <summary>
    /// Clears the target rows above each added range and below its last price. For example, with
    /// target rows 2–10 and a range at row 4 holding 3 prices, rows 2–3 and 7–10 are cleared.
    /// </summary>
    public WorksheetClearCellsUpdate GetWorksheetClearCellsUpdate(
        int worksheetId, int targetTopRowIndex, int targetBottomRowIndex,
        Dictionary<CellPoint, IList<TenorPriceCell>> cellRangesToAdd)
    {
        // A range starting at or above the target top row produces nothing above it.
        var priceCells1 = cellRangesToAdd.Keys
            .Where(cp => cp.RowIndex > targetTopRowIndex)
            .Select(cp => new ColumnCellRange(cp.ColumnIndex, targetTopRowIndex, cp.RowIndex - 1));


        var priceCells2 = cellRangesToAdd
            .Where(cp => LastPriceIndex(cp) < targetBottomRowIndex)
            .Select(cp => new ColumnCellRange(cp.Key.ColumnIndex, LastPriceIndex(cp) + 1, targetBottomRowIndex));


        // The ranges below come first in the result.
        var priceCells = Combine(priceCells2, priceCells1);


        return new WorksheetClearCellsUpdate(worksheetId, priceCells);
    }

    private static int LastPriceIndex(KeyValuePair<CellPoint, IList<TenorPriceCell>> kvp)
    {
        return kvp.Key.RowIndex + kvp.Value.Count - 1;
    }

    private static List<ColumnCellRange> Combine(IEnumerable<ColumnCellRange> priceCells1,
        IEnumerable<ColumnCellRange> priceCells2)
    {
        var priceCellsCombined = priceCells1.ToList();
        priceCellsCombined.AddRange(priceCells2);

        return priceCellsCombined;
    }
}

/*
 * Finds, in columns of bound price cells, the runs of consecutive rows whose curve id is not in a
 * given set, and returns them as column ranges. Columns with no such cell are skipped first, and
 * the rest are scanned row by row from the column's top row.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services;

internal class SelectUnboundPriceCellRangesService : ISelectUnboundPriceCellRangesService
{
    public List<ColumnCellRange> GetUnboundPriceCellRanges(IList<int> curveIds,
        Dictionary<ColumnCellRange, IList<TenorPriceCell>> boundPriceCells)
    {
        var list = new List<ColumnCellRange>();
        foreach (var (cellRange, priceList) in boundPriceCells)
        {
            // A column in which every cell's curve id is in the set gives no ranges and is
            // skipped.
            if (!priceList.ToList().Where(cell => !curveIds.Contains(cell.CurveId)).ToList().Any()) continue;
            var ranges = GetUnboundCellRangesForColumn(cellRange.ColumnIndex, cellRange.TopRowIndex, priceList, curveIds);
            list.AddRange(ranges);
        }
        return list;
    }

    /// <summary>
    /// Example with topRowIndex 5 and curves A, X, X, A, X where only A is in curveIds: at i=1 a
    /// run starts at row 6, at i=3 it closes as rows 6 to 7, and at i=4 a run starts at row 9 and,
    /// being last, closes as 9 to 9.
    /// </summary>
    private static List<ColumnCellRange> GetUnboundCellRangesForColumn(int columnIndex, int topRowIndex,
        IList<TenorPriceCell> priceCells, ICollection<int> curveIds)
    {
        var list = new List<ColumnCellRange>();
        var previousUnbound = false;

        // This value is only read after an unbound cell has set it, so its starting value is never
        // used in a range.
        var runTopRowIndex = 0;
        for (var i = 0; i < priceCells.Count; i++)
        {
            var isLastIteration = i == priceCells.Count - 1;

            var tenorPriceCell = priceCells[i];
            var isUnbound = !curveIds.Contains(tenorPriceCell.CurveId);
            if (isUnbound)
            {
                if (!previousUnbound)
                {
                    runTopRowIndex = topRowIndex + i;
                }

                if (isLastIteration)
                {
                    // A run that reaches the end of the list is closed here, since no later bound
                    // cell will close it.
                    list.Add(new ColumnCellRange(columnIndex, runTopRowIndex, topRowIndex + i));
                }
            }
            else if (previousUnbound)
            {
                // The run ends on the row just above the current bound cell.
                list.Add(new ColumnCellRange(columnIndex, runTopRowIndex, topRowIndex + i - 1));
            }
            previousUnbound = isUnbound;
        }

        return list;
    }
}

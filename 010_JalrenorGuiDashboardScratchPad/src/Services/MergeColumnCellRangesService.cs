/*
 * Joins, in each column, a bound price range that ends on the row just above topRowIndex with one
 * that starts at topRowIndex. The result removes both ranges' top anchors and rebinds their
 * combined cells at the upper range's top cell. Ranges are grouped by column, and each column
 * yields at most one merge.
 */
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Dashboard.ScratchPad.Extensions;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services;

internal class MergeColumnCellRangesService : IMergeColumnCellRangesService
{
    public PriceCellRangeBindingsUpdate MergeAdjacentColumnCellRanges(int topRowIndex,
        Dictionary<ColumnCellRange, IList<TenorPriceCell>> boundPriceCellRanges)
    {
        // Ranges ending above topRowIndex - 1 can be neither half of a merge and are dropped, e.g.
        // with topRowIndex 5 a range on rows 2–4 stays and one on rows 0–3 does not.
        var columnCellRanges = boundPriceCellRanges.Where(kvp => kvp.Key.BottomRowIndex >= topRowIndex - 1).ToList();
        var bindingsToRemove = new List<CellPoint>();
        var bindingsToAdd =
            new Dictionary<CellPoint, IList<TenorPriceCell>>();

        foreach (var columnCellRangeGroup in columnCellRanges.GroupBy(b => b.Key.ColumnIndex))
        {
            if (FindAdjacentColumnCellRanges(columnCellRangeGroup.ToList(), topRowIndex,
                    out var cellPointTop,
                    out var cellPointBottom, out var tenorPriceCells))
            {
                // The upper anchor appears in both lists: its old binding is dropped and re-added
                // with the joined cells.
                bindingsToRemove.Add(cellPointTop);
                bindingsToRemove.Add(cellPointBottom);
                bindingsToAdd.Add(cellPointTop, tenorPriceCells);
            }
        }

        return new PriceCellRangeBindingsUpdate(bindingsToAdd, bindingsToRemove);
    }

    private static bool FindAdjacentColumnCellRanges(IList<KeyValuePair<ColumnCellRange, IList<TenorPriceCell>>>
            boundColumnCellRanges,
        int rowIndex,
        out CellPoint cellPointTop, out CellPoint cellPointBottom, out List<TenorPriceCell> tenorPriceCells)
    {
        cellPointTop = null;
        cellPointBottom = null;
        tenorPriceCells = null;

        // No cell range ends directly above the row
        if (boundColumnCellRanges.All(r => r.Key.BottomRowIndex != rowIndex - 1))
        {
            return false;
        }

        // The second check: no range in this column starts exactly at the row, so there is nothing
        // below to join.
        if (boundColumnCellRanges.All(r => r.Key.TopRowIndex != rowIndex))
        {
            return false;
        }

        // If several ranges match, First takes the earliest in the group's order.
        var topRangePair =
            boundColumnCellRanges.First(r => r.Key.BottomRowIndex == rowIndex - 1);
        var bottomRangePair = boundColumnCellRanges.First(r => r.Key.TopRowIndex == rowIndex);

        cellPointTop = topRangePair.Key.CellPointTop();
        cellPointBottom = bottomRangePair.Key.CellPointTop();
        // The upper range's cells come first, so the list follows row order, e.g. rows 2–4 (3
        // cells) plus rows 5–6 (2 cells) give 5 cells anchored at row 2.
        tenorPriceCells = topRangePair.Value.ToList();
        tenorPriceCells.AddRange(bottomRangePair.Value);

        return true;
    }
}

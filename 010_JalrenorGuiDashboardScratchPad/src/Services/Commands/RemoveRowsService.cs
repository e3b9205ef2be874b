/*
 * Recomputes price cell bindings after a span of sheet rows, from topRowIndex to bottomRowIndex,
 * is deleted. Bound ranges ending above the span are left out. The rest are handled column by
 * column: ranges below the span move up by its height, and ranges it overlaps are trimmed, have
 * the deleted rows cut out, or are dropped. The result pairs a dictionary keyed by each surviving
 * range's new top point with the sorted original top points of every range considered, dropped
 * ones included.
 */
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Dashboard.ScratchPad.Extensions;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services.Commands;

internal class RemoveRowsService : IRemoveRowsService
{
    public PriceCellRangeBindingsUpdate GetShiftedOrModifiedPriceCells(
        int topRowIndex,
        int bottomRowIndex,
        Dictionary<ColumnCellRange, IList<TenorPriceCell>> boundPriceCellRanges)
    {
        // Ranges ending above the deleted rows neither move nor change, so they are left out of
        // both the update and the starting points.
        var validBoundPriceCellRanges = boundPriceCellRanges
            .Where(kvp => kvp.Key.BottomRowIndex >= topRowIndex)
            .ToList();

        var startingPoints = new List<CellPoint>();
        var updatedBoundPriceCells = new Dictionary<CellPoint, IList<TenorPriceCell>>();

        // Column index grouping - deletions are applied per column.
        foreach (var boundRangesForColumn in validBoundPriceCellRanges.GroupBy(bound => bound.Key.ColumnIndex))
        {
            // Starting points are the tops of the ranges before deletion. They are recorded even
            // for ranges that end up dropped.
            var columnStartingPoints =
                boundRangesForColumn.Select(bindingRange => bindingRange.Key.CellPointTop());
            startingPoints.AddRange(columnStartingPoints);

            var updatedBindings = ExtractRangeFromColumnBoundCells(boundRangesForColumn, topRowIndex, bottomRowIndex);
            foreach (var (columnBindingRange, newBindings) in updatedBindings)
            {
                // Keys are the top points after shifting or trimming, so they can differ from the
                // matching starting points.
                updatedBoundPriceCells.Add(columnBindingRange.CellPointTop(), newBindings);
            }
        }

        // Keep the updated cell points in order
        startingPoints = startingPoints
            .OrderBy(b => b.ColumnIndex)
            .ThenBy(b => b.RowIndex)
            .ToList();

        // The two parts are not aligned one to one: starting points describe ranges before the
        // deletion, and dictionary keys describe them after it.
        return new PriceCellRangeBindingsUpdate(updatedBoundPriceCells, startingPoints);
    }

    /// <summary>
    /// Sometimes the bound column cell range might contain the range that is being deleted, slice it appropriately into two parts
    /// or remove it completely if the column bound cell cell range is fully contained within the range being deleted
    /// </summary>
    private static SortedList<ColumnCellRange, List<TenorPriceCell>> ExtractRangeFromColumnBoundCells(
        IEnumerable<KeyValuePair<ColumnCellRange, IList<TenorPriceCell>>> boundColumnCellRanges,
        int topRowIndex, 
        int bottomRowIndex)
    {
        // SortedList orders entries by the comparer, and Add throws if the comparer treats a new
        // key as equal to an existing one.
        var result = new SortedList<ColumnCellRange, List<TenorPriceCell>>(new ColumnCellRangeComparer());

        foreach (var (columnCellRange, tenorPriceCells) in boundColumnCellRanges)
        {
            var rangeToExtract = new ColumnCellRange(columnCellRange.ColumnIndex, topRowIndex, bottomRowIndex);
            if (columnCellRange.OverlapsCellRange(rangeToExtract))
            {
                // A range that the deletion covers entirely yields false and is not added, so its
                // binding disappears from the result.
                if (ExtractRange(columnCellRange, tenorPriceCells, rangeToExtract, out var adjustedColumnCellRange, out var adjustedPriceCells))
                {
                    result.Add(adjustedColumnCellRange, adjustedPriceCells);
                }
            }
            else
            {
                // Given the caller's filter, a range that does not overlap lies below the deletion
                // and moves up by its height. For example, deleting rows 3-4 turns range 10-12
                // into 8-10.
                var numberOfDeletedRows = rangeToExtract.BottomRowIndex - rangeToExtract.TopRowIndex + 1;
                var shiftedColumnCellRange = new ColumnCellRange(
                    columnCellRange.ColumnIndex, 
                    columnCellRange.TopRowIndex - numberOfDeletedRows, 
                    columnCellRange.BottomRowIndex - numberOfDeletedRows);
                result.Add(shiftedColumnCellRange, tenorPriceCells.ToList());
            }
        }

        return result;
    }

    private static bool ExtractRange(
        ColumnCellRange columnCellRange, 
        IList<TenorPriceCell> tenorPriceCells, 
        ColumnCellRange rangeToExtract, 
        out ColumnCellRange adjustedColumnCellRange, 
        out List<TenorPriceCell> adjustedPriceCells)
    {
        // The flags mean the deletion reaches past the range top, reaches past the range bottom,
        // or has both ends strictly inside. When the first two both hold, the range is wholly
        // deleted, no branch applies, and this is exactly the case that returns false.
        var truncateTop = rangeToExtract.TopRowIndex <= columnCellRange.TopRowIndex;
        var truncateBottom = rangeToExtract.BottomRowIndex >= columnCellRange.BottomRowIndex;
        var truncateCenter = IndexWithinRange(rangeToExtract.TopRowIndex, columnCellRange) &&
                             IndexWithinRange(rangeToExtract.BottomRowIndex, columnCellRange);
    
        if (truncateTop && !truncateBottom)
        {
            // When the deletion covers the top, cells up to the deletion's last row are dropped.
            // The rest start at the deletion's first row, because the rows beneath move up into
            // it. For example, range 5-10 with rows 3-6 deleted skips 2 cells and keeps 4 at rows
            // 3-6.
            var takeAfterIndex = rangeToExtract.BottomRowIndex - columnCellRange.TopRowIndex + 1;
            adjustedPriceCells = tenorPriceCells.Skip(takeAfterIndex).ToList();
            var newBoundColumnCellRangeBottomRowIndex = rangeToExtract.TopRowIndex + adjustedPriceCells.Count - 1;
            adjustedColumnCellRange = new ColumnCellRange(
                columnCellRange.ColumnIndex, 
                rangeToExtract.TopRowIndex, 
                newBoundColumnCellRangeBottomRowIndex);
            return true;
        }
        
        if (truncateBottom && !truncateTop)
        {
            // When the deletion covers the bottom, the cells above it are kept and the range start
            // stays the same. For example, range 5-10 with rows 8-12 deleted keeps 3 cells at rows
            // 5-7.
            var takeBeforeIndex = rangeToExtract.TopRowIndex - columnCellRange.TopRowIndex;
            adjustedPriceCells = tenorPriceCells.Take(takeBeforeIndex).ToList();
            var newBoundColumnCellRangeBottomRowIndex = columnCellRange.TopRowIndex + adjustedPriceCells.Count - 1;

            adjustedColumnCellRange = new ColumnCellRange(
                columnCellRange.ColumnIndex, 
                columnCellRange.TopRowIndex, 
                newBoundColumnCellRangeBottomRowIndex);
            return true;
        }
        
        if (truncateCenter)
        {
            // When the deletion is strictly inside, the middle cells are cut out and the gap
            // closes. For example, range 5-10 with rows 7-8 deleted keeps cells 0, 1, 4 and 5 at
            // rows 5-8.
            var takeBeforeIndex = rangeToExtract.TopRowIndex - columnCellRange.TopRowIndex;
            var centerRangeSize = rangeToExtract.BottomRowIndex - rangeToExtract.TopRowIndex + 1;
            // takeBeforeIndex + centerRangeSize should point to the first index outside the range to extract
            adjustedPriceCells = tenorPriceCells
                .Take(takeBeforeIndex)
                .Concat(tenorPriceCells.Skip(takeBeforeIndex + centerRangeSize))
                .ToList();
            var newBoundColumnCellRangeBottomRowIndex = columnCellRange.TopRowIndex + adjustedPriceCells.Count - 1;
            adjustedColumnCellRange = new ColumnCellRange(
                columnCellRange.ColumnIndex, 
                columnCellRange.TopRowIndex, 
                newBoundColumnCellRangeBottomRowIndex);
            return true;
        }

        adjustedPriceCells = null;
        adjustedColumnCellRange = null;
        return false;
    }

    private static bool IndexWithinRange(int index, ColumnCellRange columnCellRange)
    {
        // Strict bounds exclude the range's own first and last rows, so a deletion edge touching
        // either end goes to the top or bottom branch instead.
        return index > columnCellRange.TopRowIndex && index < columnCellRange.BottomRowIndex;
    }
}

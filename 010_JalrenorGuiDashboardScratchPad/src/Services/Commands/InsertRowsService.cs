using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;

using System.Collections.Generic;
using System.Linq;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services.Commands;

/// -------------------------------------------------------------------------------------------------
/// <summary>   InsertRowsService. </summary>
/// -------------------------------------------------------------------------------------------------
public class InsertRowsService : IInsertRowsService
{
    /// -------------------------------------------------------------------------------------------------
    /// <summary>   Gets shifted bound price cells. </summary>
    ///
    /// <param name="topRowIndex">      Zero-based index of the top row. </param>
    /// <param name="bottomRowIndex">   Zero-based index of the bottom row. </param>
    /// <param name="boundPriceCells">  A dictionary of bound price cells. </param>
    ///
    /// <returns>   The shifted bound price cells. </returns>
    /// -------------------------------------------------------------------------------------------------

    public PriceCellRangeBindingsUpdate GetShiftedBoundPriceCells(int topRowIndex, int bottomRowIndex, Dictionary<ColumnCellRange, IList<TenorPriceCell>> boundPriceCells)
    {
        // Find and group all bound columns where the bottom row is on or after the top row of the range.
        var affectedColumns = boundPriceCells
            .Where(kvp => kvp.Key.BottomRowIndex >= topRowIndex)
            .Where(b =>!WithinRange(b.Key, topRowIndex))
            .GroupBy(b => b.Key.ColumnIndex);

        // Declare the dictionaries we will need to record our moves
        List<CellPoint> oldPoints = new List<CellPoint>();  // These are the points that have had cells moved off them
        Dictionary<CellPoint, IList<TenorPriceCell>> newCells = new Dictionary<CellPoint, IList<TenorPriceCell>>();  // These are the new cells for the new points

        // Shift the moved bindings
        foreach (var column in affectedColumns)
        {
            foreach (var (columnRange, tenorCells) in column)
            {
                // Record the to-be-deleted bindings
                oldPoints.Add(new CellPoint(columnRange.ColumnIndex, columnRange.TopRowIndex));

                // This is the inserted row count, with both bounds inclusive. Inserting rows 5 to
                // 7 gives 3, so a range starting at row 10 is rebound at row 13.
                int moveDistance = bottomRowIndex - topRowIndex + 1;

                // Record the shifted bindings
                CellPoint shiftedPoint = new CellPoint(columnRange.ColumnIndex, columnRange.TopRowIndex + moveDistance);
                // Dictionary.Add throws if two shifted ranges share a column and top row.
                newCells.Add(shiftedPoint, tenorCells);
            }
        }

        // Only the affected ranges appear here. Bindings the insertion does not touch are in
        // neither list.
        return new PriceCellRangeBindingsUpdate(newCells, oldPoints);
    }

    /// -------------------------------------------------------------------------------------------------
    /// <summary>   Gets the split range bound price cells. </summary>
    ///
    /// <param name="topRowIndex">      Zero-based index of the top row. </param>
    /// <param name="bottomRowIndex">   Zero-based index of the bottom row. </param>
    /// <param name="boundPriceCells">  A dictionary of bound price cells. </param>
    ///
    /// <returns>   The split range bound price cells. </returns>
    /// -------------------------------------------------------------------------------------------------

    public PriceCellRangeBindingsUpdate GetSplitRangeBoundPriceCells(int topRowIndex, int bottomRowIndex, Dictionary<ColumnCellRange, IList<TenorPriceCell>> boundPriceCells)
    {
        // Find and group all bound columns where the bottom row is on or after the top row of the range.
        var affectedColumns = boundPriceCells
                .Where(kvp => kvp.Key.BottomRowIndex >= topRowIndex)
                .Where(b =>WithinRange(b.Key, topRowIndex))
                .GroupBy(b => b.Key.ColumnIndex);

        // Declare the dictionaries we will need to record our moves
        List<CellPoint> oldPoints = new List<CellPoint>();  // These are the points that have had cells moved off them
        Dictionary<CellPoint, IList<TenorPriceCell>> newCells = new Dictionary<CellPoint, IList<TenorPriceCell>>();  // These are the new cells for the new points

        // Shift the moved bindings
        foreach (var column in affectedColumns)
        {
            foreach (var (columnRange, tenorCells) in column)
            {
                // Record the to-be-deleted bindings
                oldPoints.Add(new CellPoint(columnRange.ColumnIndex, columnRange.TopRowIndex));

                // Update the old cell bindings
                int oldCellCount = topRowIndex - columnRange.TopRowIndex;
                // At least one tenor stays above the insertion, because WithinRange guarantees the
                // range top is above topRowIndex. For a range at rows 4 to 9 with rows 6 to 7
                // inserted, 2 tenors stay at row 4 and the other 4 move to row 8.
                var oldCellRangeTenors = tenorCells.Take(oldCellCount).ToList();
                var oldCellRangePoint = new CellPoint(columnRange.ColumnIndex, columnRange.TopRowIndex);
                // The original top point is also listed in oldPoints. Here it is bound again with
                // only the leading tenors.
                newCells.Add(oldCellRangePoint, oldCellRangeTenors);

                // Update the new cell bindings
                var newRangePoint = new CellPoint(columnRange.ColumnIndex, bottomRowIndex + 1);
                // Take and Skip tolerate a tenor list shorter than the range, so the lower part
                // may come out empty.
                var newCellRangeTenors = tenorCells.Skip(oldCellCount).ToList();
                newCells.Add(newRangePoint, newCellRangeTenors);
            }
        }

        return new PriceCellRangeBindingsUpdate(newCells, oldPoints);
    }

    /// -------------------------------------------------------------------------------------------------
    /// <summary>   Within range. </summary>
    ///
    /// <param name="range">    The range. </param>
    /// <param name="index">    Zero-based index of the row. </param>
    ///
    /// <returns>   True if the index lies below the top row and on or above the bottom row of the range. </returns>
    /// -------------------------------------------------------------------------------------------------

    private static bool WithinRange(ColumnCellRange range, int index)
    {
        // The top row is excluded, so rows inserted exactly at a range's top row move the whole
        // range down instead of splitting it. Only an insertion below the top, up to the bottom
        // row, splits it.
        return index > range.TopRowIndex && index <= range.BottomRowIndex;
    }
}

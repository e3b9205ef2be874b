using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Dashboard.ScratchPad.Extensions;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;
using System.ComponentModel;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services;

/// <summary>
/// Works out, for a cleared rectangle, which bound ranges to drop and which leftover pieces to bind
/// again, column by column.
/// </summary>
internal class ClearBindingsService : IClearBindingsService
{
    public PriceCellRangeBindingsUpdate GetClearBindingsUpdate(CellPoint topLeft, CellPoint bottomRight,
        Dictionary<ColumnCellRange, IList<TenorPriceCell>> boundPriceCells)
    {
        var bindingsToAdd = new Dictionary<CellPoint, IList<TenorPriceCell>>();
        var bindingsToRemove = new List<CellPoint>();

        // Besides skipping needless work, this guard is required because Max below throws on an
        // empty key set.
        if (boundPriceCells.Count == 0)
        {
            return new PriceCellRangeBindingsUpdate(
                new Dictionary<CellPoint, IList<TenorPriceCell>>(),
                new List<CellPoint>());
        }

        // Iterate over each column in the range
        for (var column = topLeft.ColumnIndex;
             column <= Math.Min(boundPriceCells.Keys.Max(r => r.ColumnIndex), bottomRight.ColumnIndex);
             column++)
        {
            var removeCellRange = new ColumnCellRange(column, topLeft.RowIndex, bottomRight.RowIndex);
            var overlaps = boundPriceCells
                .Where(kvp => kvp.Key.OverlapsCellRange(removeCellRange)).ToList();

            // Add overlaps that should remain bound
            if (overlaps.Count > 0)
            {
                overlaps.ForEach(overlap =>
                {
                    foreach (var pair in AdjustDataBindingsForRemoval(overlap, removeCellRange))
                    {
                        // Add throws on a duplicate key, so no two pieces may start at the same
                        // cell.
                        bindingsToAdd.Add(pair.Key, pair.Value);
                    }
                });
            }

            // Add overlaps to be unbound
            var overlapCellPoints = overlaps.Select(kvp => kvp.Key.CellPointTop()).ToList();
            // Every overlapping range is dropped by its top cell, even when pieces of it survive
            // and are re-added above.
            bindingsToRemove.AddRange(overlapCellPoints);
        }

        return new PriceCellRangeBindingsUpdate(bindingsToAdd,
            bindingsToRemove);
    }

    /// <summary>
    /// Splits one bound range around the cleared rows into at most two pieces, one above and one
    /// below. Each piece is keyed by its first row. Example: range rows 2..7, clear rows 4..5,
    /// gives a piece at row 2 holding rows 2 and 3, and a piece at row 6 holding rows 6 and 7.
    /// </summary>
    private static Dictionary<CellPoint, IList<TenorPriceCell>> AdjustDataBindingsForRemoval(
        KeyValuePair<ColumnCellRange, IList<TenorPriceCell>> overlap,
        ColumnCellRange removeColumnCellRange)
    {
        var overlapBindings = new Dictionary<CellPoint, IList<TenorPriceCell>>();
        var columnCellRangeTopRowIndex = overlap.Key.TopRowIndex;
        var columnCellRangeBottomRowIndex = overlap.Key.BottomRowIndex;
        var bindingData = new List<TenorPriceCell>();
        CellPoint startingCellPoint = null;

        for (var currentRow = columnCellRangeTopRowIndex;
             currentRow <= columnCellRangeBottomRowIndex;
             currentRow++)
        {
            // If the current row is within the range to be removed, create a new binding point
            if (IndexWithinBounds(currentRow, removeColumnCellRange.TopRowIndex, removeColumnCellRange.BottomRowIndex))
            {
                // Check if there is data to add and a valid starting point
                if (bindingData.Count > 0 && startingCellPoint != null)
                {
                    // A copy is stored, so the next piece starts from an empty list.
                    overlapBindings.Add(startingCellPoint, new List<TenorPriceCell>(bindingData));
                }

                // Reset data list and starting point after the binding
                bindingData = new List<TenorPriceCell>();
                startingCellPoint = null;
            }
            else
            {
                // If the current row is outside the range to be removed, continue to accumulate data
                startingCellPoint ??= new CellPoint(overlap.Key.ColumnIndex, currentRow);
                // Assumes the value list holds one cell per row, starting from the range's top
                // row.
                var dataIndex = currentRow - columnCellRangeTopRowIndex;
                var data = overlap.Value[dataIndex];

                // Add data point to the current binding data
                bindingData.Add(data);
            }
        }

        // Add the remaining data points
        if (bindingData.Count > 0 && startingCellPoint != null)
        {
            overlapBindings.Add(startingCellPoint, new BindingList<TenorPriceCell>(bindingData));
        }

        return overlapBindings;
    }

    private static bool IndexWithinBounds(int index, int start, int end)
    {
        return index >= start && index <= end;
    }
}

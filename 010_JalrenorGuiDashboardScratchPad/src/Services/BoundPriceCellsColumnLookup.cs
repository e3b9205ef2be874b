/*
 * Tracks, for each worksheet id, the tenor price cells bound at each cell point, and converts them
 * to column cell ranges. RestoreBoundPriceCells swaps in a whole map, and
 * ApplyWorksheetBoundPriceCells merges one worksheet's removals and then its additions.
 * RemoveWorksheet drops one entry, and both getters return empty results for unknown ids.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services;

internal class BoundPriceCellsColumnLookup : IBoundPriceCellsColumnLookup, IBoundPriceCellsColumnLookupReader
{
    private Dictionary<int, Dictionary<CellPoint, IList<TenorPriceCell>>> _worksheets =
        new();

    public void RestoreBoundPriceCells(Dictionary<int, Dictionary<CellPoint, IList<TenorPriceCell>>> bindings)
    {
        // Only the outer map is copied; the per-worksheet dictionaries remain the caller's
        // objects, so later Apply calls change them in place.
        _worksheets = new Dictionary<int, Dictionary<CellPoint, IList<TenorPriceCell>>>(bindings);
    }

    public void RemoveWorksheet(int worksheetId)
    {
        _worksheets.Remove(worksheetId);
    }

    public Dictionary<CellPoint, IList<TenorPriceCell>> ApplyWorksheetBoundPriceCells(int worksheetId,
        Dictionary<CellPoint, IList<TenorPriceCell>> bindingsToCreate, IList<CellPoint> bindingsToRemove)
    {
        if (!_worksheets.TryGetValue(worksheetId, out var bindings))
        {
            // A first Apply for a worksheet stores and returns the caller's dictionary itself and
            // ignores bindingsToRemove.
            _worksheets.Add(worksheetId, bindingsToCreate);
            return bindingsToCreate;
        }

        // Removals run first so that one call can rebind an existing point; Add throws if a key is
        // still present after them.
        foreach (var binding in bindingsToRemove)
        {
            bindings.Remove(binding);
        }

        foreach (var (key, value) in bindingsToCreate)
        {
            bindings.Add(key, value);
        }

        return bindings;
    }

    public Dictionary<CellPoint, IList<TenorPriceCell>> GetWorksheetBoundPriceCells(int worksheetId)
    {
        // Returns an empty dictionary for an unknown worksheet id, as the column range method does.
        _worksheets.TryGetValue(worksheetId, out var bindings);
        return bindings ?? new();
    }

    public Dictionary<ColumnCellRange, IList<TenorPriceCell>> GetWorksheetBoundPriceCellsByColumnCellRange(
        int worksheetId)
    {
        var boundPriceCellsByRange = new Dictionary<ColumnCellRange, IList<TenorPriceCell>>();
        if (!_worksheets.TryGetValue(worksheetId, out var bindings))
        {
            return boundPriceCellsByRange;
        }

        foreach (var (curveStart, priceCell) in bindings)
        {
            // The range spans one row per price cell: a start at column 2, row 5 with three cells
            // covers rows 5 to 7.
            var columnRange = new ColumnCellRange(curveStart.ColumnIndex, curveStart.RowIndex,
                curveStart.RowIndex + priceCell.Count - 1);
            boundPriceCellsByRange.Add(columnRange, priceCell);
        }

        return boundPriceCellsByRange;
    }
}

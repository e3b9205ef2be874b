using System;
using System.Collections.Generic;
using System.Linq;

using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;

using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Dashboard.ScratchPad.Extensions;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services.Commands;

internal class ImportPriceCellsService : IImportPriceCellsService
{
    public PriceCellRangeBindingsUpdate GetImportBindingsUpdate(CellPoint anchor, bool includeHeaderRow, IEnumerable<IList<TenorPriceCell>> priceCellsImport, Dictionary<ColumnCellRange, IList<TenorPriceCell>> boundPriceCellRanges)
    {
        var columnsAndRangesToUpdate = TransformImport(anchor, priceCellsImport, includeHeaderRow);

        // The out argument is filled while GetBindingLists runs, before the constructor receives
        // bindingsToRemove, because arguments are evaluated left to right.
        return new PriceCellRangeBindingsUpdate(GetBindingLists(boundPriceCellRanges, columnsAndRangesToUpdate, includeHeaderRow, out var bindingsToRemove), bindingsToRemove);
    }

    private static Dictionary<ColumnCellRange, List<TenorPriceCell>> TransformImport(CellPoint anchor, IEnumerable<IList<TenorPriceCell>> priceCellsImport, bool includeHeaderRow)
    {
        var result = new Dictionary<ColumnCellRange, List<TenorPriceCell>>();
        var columnIndex = 0;

        foreach (var columnOfPriceCells in priceCellsImport)
        {
            // Empty columns are skipped, but columnIndex still advances at the end of the loop, so
            // later columns keep their position relative to the anchor.
            if (columnOfPriceCells.Any())
            {
                var columnToUpdate = columnOfPriceCells.ToList();

                var bottomRowIndex = anchor.RowIndex + columnOfPriceCells.Count - 1;

                // The null placeholder shifts the prices down one row. For example, anchor row 5
                // with 3 cells gives range 5..8 and {null, c1, c2, c3}; without a header the range
                // is 5..7.
                if (includeHeaderRow)
                {
                    // Add null to start of list to represent the Header row
                    columnToUpdate.Insert(0, null);

                    // This will be offset by the length of the header row
                    bottomRowIndex++;
                }

                var columnRange = new ColumnCellRange(anchor.ColumnIndex + columnIndex, anchor.RowIndex, bottomRowIndex);

                result.Add(columnRange, columnToUpdate);
            }

            columnIndex++;
        }

        return result;
    }

    /// <summary>
    /// 1. No Existing Bindings Case
    /// a) Directly add/bind the import to the scratchpad.
    ///
    /// 2. Existing Bindings Case (Note: assume bindings equal ranges)
    /// a) The import intersects with at least 1 binding.
    /// i) We add/bind the import. This may resize other price cell ranges (That does not include null values) 
    /// and change the positions/anchor point of the imports top cell.
    /// ii) No existing ranges can overlap each other (Assumed). This also applies to including null padding to create uniform height ranges
    /// (Note: this means that the add/bind may interact with prices that already exist on the sheet in a resize)
    /// (Note: this also means that the add/bind could request removal of binding info from multiple pre-existing ranges)
    /// b) The import does not intersect with any bindings.
    /// i) We directly add the import to the scratchpad.
    ///    
    /// </summary>
    private static Dictionary<CellPoint, IList<TenorPriceCell>> GetBindingLists(Dictionary<ColumnCellRange, IList<TenorPriceCell>> boundPriceCellRanges, Dictionary<ColumnCellRange, List<TenorPriceCell>> import, bool includeHeaderRow, out List<CellPoint> bindingsToRemove)
    {
        var priceCellsToBind = new Dictionary<CellPoint, IList<TenorPriceCell>>();
        bindingsToRemove = new List<CellPoint>();

        // With nothing bound there can be no intersections, so each column is only trimmed.
        if (boundPriceCellRanges.Count == 0)
        {
            foreach (var (cellRange, priceCells) in import)
            {
                // Trim any excess null entries at the very start of the array and move the start of the price cells (topmost cell point of the range)
                // to the first non null entry.
                // The reason why we do not trim all null gaps (Including gaps in the middle of the price cells) here is because we are able to properly
                // store them as empty entries into the price cell range binding. 
                var (key, value) = Trim(cellRange, priceCells);
                priceCellsToBind.Add(key, value);
            }

            return priceCellsToBind;
        }

        foreach (var (cellRange, priceCells) in import)
        {
            // Gets the price cells intersecting the import.
            var intersections = GetIntersections(boundPriceCellRanges, cellRange, includeHeaderRow);

            // Case 2 b.
            if (intersections.Count == 0)
            {
                // Trim any excess null entries at the very start of the array and move the start of the price cells (topmost cell point of the range)
                // to the first non null entry.
                // The reason why we do not trim all null gaps (Including gaps in the middle of the price cells) here is because we are able to properly
                // store them as empty entries into the price cell range binding. 
                var (key, value) = Trim(cellRange, priceCells);

                priceCellsToBind.Add(key, value);
            }

            // Case 2 a.
            else
            {
                // The merged list replaces every intersected binding, so all of their top points
                // are scheduled for removal. The new key may equal one of these points.
                var intersectedBindingAnchorPoints = intersections.Select(kvp => kvp.Key.CellPointTop()).ToList();
                bindingsToRemove.AddRange(intersectedBindingAnchorPoints);
                MergeBoundPriceCellRangesWithImport(intersections, priceCells, cellRange, out var mergeCellPoint, out var mergedPriceCells);

                // A null here is usually the header placeholder or a gap from the import.
                // Splitting handles only the first null run; later nulls stay inside the resulting
                // lists.
                if (mergedPriceCells.Any(pc => pc == null))
                {
                    SplitPriceCellsByNull(mergeCellPoint, mergedPriceCells, out var c1, out var pc1, out var c2, out var pc2);
                    priceCellsToBind.Add(c1, pc1);

                    // c2 stays null when the merged list began with nulls, because only the
                    // trimmed first part exists then.
                    if (c2 != null)
                    {
                        priceCellsToBind.Add(c2, pc2!);
                    }
                }
                else
                {
                    priceCellsToBind.Add(mergeCellPoint, mergedPriceCells);
                }
            }
        }

        return priceCellsToBind;
    }

    /// <summary>
    /// Splits the price cell list into two by null value.
    /// </summary>
    private static void SplitPriceCellsByNull(CellPoint sourceCellPoint, List<TenorPriceCell> sourcePriceCells, out CellPoint cellPoint1, out List<TenorPriceCell> priceCells1, out CellPoint? cellPoint2, out List<TenorPriceCell>? priceCells2)
    {
        cellPoint2 = default;
        priceCells2 = default;

        // Leading nulls are dropped and the start moves down. Only one list comes back in that
        // case, and any later nulls stay in it.
        var nullGap = sourcePriceCells.TakeWhile(cell => cell == null).Count();

        if (nullGap != 0)
        {
            cellPoint1 = new CellPoint(sourceCellPoint.ColumnIndex, sourceCellPoint.RowIndex + nullGap);
            priceCells1 = sourcePriceCells.Skip(nullGap).ToList();

            return;
        }

        cellPoint1 = sourceCellPoint;

        // This splits at the first null and skips exactly that one entry. For example, {A, null,
        // X, Y} at row 1 gives row 1 {A} and row 3 {X, Y}. The second list may be empty or may
        // start with another null.
        var endOfPriceCellsIndex = sourcePriceCells.FindIndex(cell => cell == null);
        priceCells1 = sourcePriceCells.GetRange(0, endOfPriceCellsIndex);

        cellPoint2 = new CellPoint(sourceCellPoint.ColumnIndex, sourceCellPoint.RowIndex + endOfPriceCellsIndex + 1);
        priceCells2 = sourcePriceCells.Skip(endOfPriceCellsIndex + 1).ToList();
    }

    /// <summary>
    /// 
    /// Trims any excess null entries at the start of the <paramref name="tenorPriceCells"/> list, moving the first price cell to the first non null entry.
    ///
    /// Consider the following example: 
    /// <paramref name="columnCellRange"/> = (0, 0, 11) and <paramref name="tenorPriceCells"/> = {null, null, PriceCell3, PriceCell4, null, PriceCell6, PriceCell7 }
    /// 
    /// The trimming process will create a KeyValuePair(CellPoint(0, 2), {PriceCell3, PriceCell4, null, PriceCell6, PriceCell7 });
    ///
    /// </summary>
    private static KeyValuePair<CellPoint, IList<TenorPriceCell>> Trim(ColumnCellRange columnCellRange, IList<TenorPriceCell> tenorPriceCells)
    {
        // Nothing moves when the list is empty or already starts with a cell. Otherwise at least
        // one non-null cell is required, because First throws when every entry is null.
        if (tenorPriceCells.Count == 0 || tenorPriceCells[0] != null)
        {
            return new KeyValuePair<CellPoint, IList<TenorPriceCell>>(columnCellRange.CellPointTop(), tenorPriceCells);
        }

        var firstPriceCell = tenorPriceCells.First(cell => cell != null);
        var firstPriceCellCellIndex = tenorPriceCells.IndexOf(firstPriceCell);

        // With a header, this drops the placeholder. An anchor at row 5 with a header binds the
        // prices from row 6.
        var trimmedTopCell = new CellPoint(columnCellRange.ColumnIndex, columnCellRange.TopRowIndex + firstPriceCellCellIndex);
        var trimmedPriceCells = tenorPriceCells.Skip(firstPriceCellCellIndex).ToList();

        return new KeyValuePair<CellPoint, IList<TenorPriceCell>>(trimmedTopCell, trimmedPriceCells);
    }

    /// <summary>
    /// When the <paramref name="importRange"/> <see cref="ColumnCellRange"/> includes a header, this function removes that header. This is done to record the bound
    /// cell range, before the header so that it is matched for case 2 a.
    /// From here, the function returns a dictionary consisting of key = <see cref="ColumnCellRange"/> which intersects <paramref name="importRange"/>;
    /// and value = <see cref="IList{T}"/> of <see cref="TenorPriceCell"/> displayed in this range.
    ///
    /// </summary>
    private static Dictionary<ColumnCellRange, IList<TenorPriceCell>> GetIntersections(Dictionary<ColumnCellRange, IList<TenorPriceCell>> boundPriceCellRanges, ColumnCellRange importRange, bool includeHeaderRow)
    {
        // The header row is left out of the intersection test, so a binding that only touches the
        // header row is not merged or removed.
        var intersectRange = !includeHeaderRow ? importRange : new ColumnCellRange(importRange.ColumnIndex, importRange.TopRowIndex + 1, importRange.BottomRowIndex);

        return boundPriceCellRanges.Where(boundCellRange => boundCellRange.Key.IntersectsCellRange(intersectRange)).ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
    }

    /// <summary>
    /// 
    /// This combines boundPriceIntersections <see cref="ColumnCellRange"/>'s with <paramref name="importPriceCells"/> <see cref="ColumnCellRange"/>.
    ///
    /// 
    /// The resultant bindings keys CellPoint is the found top anchor of the combined bindings.
    /// The resultant bindings will contain the combined import and range bindings. The value of the binding will also contain any null padding introduced by this combination.
    /// Consider the following example: 
    ///
    /// <paramref name="boundPriceIntersections"/> = {(0, 1, 1) => PriceCell_0_1},
    ///                                  {(1, 1, 3) => PriceCell_1_1 
    ///                                                PriceCell_1_2 
    ///                                                PriceCell_1_3},
    ///                                  {(2, 1, 1) => PriceCell_2_1}}
    ///            
    /// <paramref name="importPriceCells"/> = {PriceCell_3_2, 
    ///                             PriceCell_3_3, 
    ///                             PriceCell_3_4}
    ///            
    /// <paramref name="importRange"/> = (0, 2, 4)
    /// 
    /// Will produce KeyValuePair CellPoint(0, 1),
    /// {PriceCell_0_1, PriceCell_3_2, PriceCell_3_3, PriceCell_3_4}
    /// </summary>
    private static void MergeBoundPriceCellRangesWithImport(Dictionary<ColumnCellRange, IList<TenorPriceCell>> boundPriceIntersections, IList<TenorPriceCell> importPriceCells, ColumnCellRange importRange, out CellPoint mergeCellPoint, out List<TenorPriceCell> mergedPriceCells)
    {
        mergedPriceCells = new List<TenorPriceCell>();

        // Keys is never empty here, because this is only called when at least one intersection was
        // found.
        var firstBindingTopRow = boundPriceIntersections.Keys.Min(cp => cp.TopRowIndex);
        var mergeTopRow = Math.Min(importRange.TopRowIndex, firstBindingTopRow);

        var lastBindingBottomRow = boundPriceIntersections.Max(kvp => kvp.Key.BottomRowIndex);
        var mergeBottomRow = Math.Max(importRange.BottomRowIndex, lastBindingBottomRow);

        for (var index = mergeTopRow; index <= mergeBottomRow; index++)
        {
            // Rows inside the import always take the import's cell, even when it is the null
            // header. For example, bound (0,1,2) {A, B} merged with import (0,2,4) {X, Y, Z} gives
            // {A, X, Y, Z} at row 1, and B is replaced.
            if (IndexWithinCellRange(index, importRange.TopRowIndex, importRange.BottomRowIndex))
            {
                var importIndex = index - importRange.TopRowIndex;
                var importPriceCell = importPriceCells[importIndex];

                mergedPriceCells.Add(importPriceCell);
            }
            else
            {
                // Every merged row outside the import must lie inside one of the intersecting
                // ranges. Otherwise First throws InvalidOperationException.
                var boundPriceCellRange = boundPriceIntersections.First(kvp => IndexWithinCellRange(index, kvp.Key.TopRowIndex, kvp.Key.BottomRowIndex));
                var boundPriceCellRangeIndex = index - boundPriceCellRange.Key.TopRowIndex;
                var existingPriceCell = boundPriceCellRange.Value[boundPriceCellRangeIndex];

                mergedPriceCells.Add(existingPriceCell);
            }
        }

        // The merged binding keeps the import's column and starts at the highest row of all merged
        // ranges.
        mergeCellPoint = new CellPoint(importRange.ColumnIndex, mergeTopRow);
    }

    private static bool IndexWithinCellRange(int index, int start, int end)
    {
        return index >= start && index <= end;
    }
}

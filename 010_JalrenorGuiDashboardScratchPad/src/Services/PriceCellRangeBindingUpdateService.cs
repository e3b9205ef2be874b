using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Dashboard.ScratchPad.Extensions;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services;

internal class PriceCellRangeBindingUpdateService : IPriceCellRangeBindingsUpdateService
{
    /// <summary>
    /// Merging runs before splitting so that gaps from the paste and from the existing bindings are
    /// both split out of the combined range.
    /// </summary>
    public PriceCellRangeBindingsUpdate GetPriceCellRangeBindingsUpdate(
        Dictionary<ColumnCellRange, IList<TenorPriceCell>> pastePriceCellRanges, 
        Dictionary<ColumnCellRange, IList<TenorPriceCell>> boundPriceCellRanges)
    {
        var updatedFormattedPriceCellRanges = ApplyPastePriceCellsToBoundCellRange(
            pastePriceCellRanges, 
            boundPriceCellRanges, 
            out var bindingsToRemove);
        
        var parsedPriceCellRanges = ParsePriceCellRanges(updatedFormattedPriceCellRanges);

        return new PriceCellRangeBindingsUpdate(parsedPriceCellRanges, bindingsToRemove);
    }

    /// <summary>
    /// This returns an updated List of FormattedPriceCellRanges.
    /// Combines overlapping ranges.
    /// </summary>
    private static Dictionary<CellPoint, IList<TenorPriceCell>> ApplyPastePriceCellsToBoundCellRange(
        Dictionary<ColumnCellRange, IList<TenorPriceCell>> pastePriceCellRanges,
        Dictionary<ColumnCellRange, IList<TenorPriceCell>> boundPriceCellRanges,
        out List<CellPoint> bindingsToRemove)
    {
        var updatedBindings = new Dictionary<CellPoint, IList<TenorPriceCell>>();
        bindingsToRemove = new List<CellPoint>();
        
        // With no existing bindings, each paste range becomes a binding keyed by its top cell, and
        // its list is used as given rather than copied. Two paste ranges with the same top cell
        // make Add throw.
        if (boundPriceCellRanges.Count == 0)
        {
            //No bindings to handle - paste ranges will be added anyway. Return early.
            var newBindings = new Dictionary<CellPoint, IList<TenorPriceCell>>();
            
            foreach (var (pasteColumnCellRange, priceCells) in pastePriceCellRanges)
            {
                newBindings.Add(pasteColumnCellRange.CellPointTop(), priceCells);
            }
            
            return newBindings;
        }

        // Only bound ranges that intersect a paste range are removed and merged. All other
        // bindings are not part of the result.
        foreach (var (pasteColumnCellRange, pastePriceCells) in pastePriceCellRanges)
        {
            var intersectingBindings = boundPriceCellRanges
                .Where(boundCellRange => boundCellRange.Key.IntersectsCellRange(pasteColumnCellRange))
                .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);
            
            if (intersectingBindings.Count == 0)
            {
                //No bindings to handle - paste range will be added anyway.
                updatedBindings.Add(pasteColumnCellRange.CellPointTop(), new List<TenorPriceCell>(pastePriceCells));
                continue;
            }

            //Overlapping bindings need removing.
            var keysToRemove = intersectingBindings.Select(kvp => kvp.Key.CellPointTop()).ToList();
            // A bound range that intersects two paste ranges is listed for removal once for each
            // of them.
            bindingsToRemove.AddRange(keysToRemove);
            
            //Overlapping bindings need combining with paste values.
            var combinedBinding = MergeBoundPriceCellRangesWithClipboardPrices(
                intersectingBindings, 
                pastePriceCells, 
                pasteColumnCellRange);
            
            // Add throws if two paste ranges merge to the same column and top row.
            updatedBindings.Add(combinedBinding.Key, combinedBinding.Value);
        }

        return updatedBindings;
    }

    /// <summary>
    /// Given a lookup of ColumnCellRange to collection of PriceCells where the ranges overlap or border each other,
    /// and a clipboard collection of PriceCells with a new ColumnCellRange to merge in, determine an update binding
    /// that adjusts or removes the given ranges to accommodate the clipboard cell range.
    /// Returns a key value pair where the key is the top-left range of the combined cells,
    /// and the value is the ordered collection of merged price cells.
    /// </summary>
    private static KeyValuePair<CellPoint, List<TenorPriceCell>> MergeBoundPriceCellRangesWithClipboardPrices(
        Dictionary<ColumnCellRange, IList<TenorPriceCell>> boundPriceCellRangeLookup, 
        IList<TenorPriceCell> clipboardPriceCells, 
        ColumnCellRange clipboardColumnCellRange)
    {      
        //Make list to hold bindings updated with paste values
        List<TenorPriceCell> mergedPriceCells = new();
        
        // The lookup is never empty here because the caller skips paste ranges with no
        // intersecting bindings.
        var boundMinRow = boundPriceCellRangeLookup.Keys.Min(cp => cp.TopRowIndex);
        var updatedTopRowIndex = Math.Min(clipboardColumnCellRange.TopRowIndex, boundMinRow);
        
        var boundMaxRow = boundPriceCellRangeLookup.Max(kvp => kvp.Key.BottomRowIndex);
        var maxRow = Math.Max(clipboardColumnCellRange.BottomRowIndex, boundMaxRow);
       
        // Example: clipboard rows 5–7 over a binding on rows 3–6 gives rows 3–7, where rows 3–4
        // come from the binding and rows 5–7 from the clipboard. The key is (column, 3).
        for (var index = updatedTopRowIndex; index <= maxRow; index++)
        {
            //If we're into the new clipboard range, add the clipboard value to the new combined set
            //We do this first as the clipboard should take priority over existing bindings.
            if (IndexWithinCellRange(
                    index, 
                    clipboardColumnCellRange.TopRowIndex, 
                    clipboardColumnCellRange.BottomRowIndex))
            {
                var priceCellRangeIndex = index - clipboardColumnCellRange.TopRowIndex;
                // The clipboard list needs an entry for every row of its range, or the indexer
                // throws.
                var clipboardPriceCell = clipboardPriceCells[priceCellRangeIndex];
                
                mergedPriceCells.Add(clipboardPriceCell);
                continue;
            }

            //Else just carry on with the existing ranges.
            var boundPriceCellRange = boundPriceCellRangeLookup
                .First(kvp => IndexWithinCellRange(
                    index,
                    kvp.Key.TopRowIndex,
                    kvp.Key.BottomRowIndex));

            var cellRangeIndex = index - boundPriceCellRange.Key.TopRowIndex; 
            var boundPriceCell = boundPriceCellRange.Value[cellRangeIndex];
            
            mergedPriceCells.Add(boundPriceCell);
        }

        return new KeyValuePair<CellPoint, List<TenorPriceCell>>(
            new CellPoint(clipboardColumnCellRange.ColumnIndex, updatedTopRowIndex),
            new List<TenorPriceCell>(mergedPriceCells));
    }

    private static Dictionary<CellPoint, IList<TenorPriceCell>> ParsePriceCellRanges(
        Dictionary<CellPoint, IList<TenorPriceCell>> priceCellRanges)
    {
        var parsedBindingsToAdd = new Dictionary<CellPoint, IList<TenorPriceCell>>();

        //Check for null prices - may need to break up the priceCellRange into valid ranges
        foreach (var (pastePriceCellPoint, pastePriceCellCollection) in priceCellRanges)
        {
            var containsNullPrice = pastePriceCellCollection.Any(pc => pc is null);
            
            if (containsNullPrice)
            {
                SplitRangeByNullPriceBreaks(pastePriceCellPoint, pastePriceCellCollection)
                    .ForEach(kvp => parsedBindingsToAdd.Add(kvp.Key, kvp.Value));
            }
            else
            {
                // A range with no null prices keeps its key and list unchanged.
                parsedBindingsToAdd.Add(pastePriceCellPoint, pastePriceCellCollection);
            }
        }

        return parsedBindingsToAdd;
    }

    /// <summary>
    /// Split a collection by points where no price exists. Returns them as seperate ranges.
    /// Eg. PriceCell1, Empty, PriceCell2, PriceCell3, Empty => [PriceCell1], [PriceCell2, PriceCell3]
    /// </summary>
    private static List<KeyValuePair<CellPoint, List<TenorPriceCell>>> SplitRangeByNullPriceBreaks(
        CellPoint sourceCellPoint, 
        IList<TenorPriceCell> sourcePriceCells)
    {
        var updatedPriceCellRanges = new List<KeyValuePair<CellPoint, List<TenorPriceCell>>>();
        var priceCellRange = new List<TenorPriceCell>();
        // Starting as true makes leading nulls get skipped and lets the first non-null cell open a
        // range.
        var previousWasNull = true;

        CellPoint? currentCellPoint = null;

        // Example: from row 10, [A, null, B, C, null] gives (col, 10): [A] and (col, 12): [B, C].
        // An all-null input gives no ranges.
        for (var index = 0; index < sourcePriceCells.Count; index++)
        {
            var rowIndex = sourceCellPoint.RowIndex + index;
            var isLastPriceCell = index == sourcePriceCells.Count - 1;
            var priceCell = sourcePriceCells[index];
            var currentIsNull = priceCell == null;

            if (currentIsNull)
            {
                if (previousWasNull)
                {
                    continue;
                }

                updatedPriceCellRanges.Add(new KeyValuePair<CellPoint, List<TenorPriceCell>>(
                    currentCellPoint!,
                    priceCellRange!));
                currentCellPoint = null;
                // A fresh list is used so the range just stored is not changed by later cells.
                priceCellRange = new List<TenorPriceCell>();
            }
            else
            {
                if (previousWasNull)
                {
                    currentCellPoint = new CellPoint(sourceCellPoint.ColumnIndex, rowIndex);
                    priceCellRange = [priceCell!];
                }
                else
                {
                    priceCellRange.Add(priceCell!);
                }

                // A range that runs to the end has no closing null, so it is stored here.
                if (isLastPriceCell)
                {
                    updatedPriceCellRanges.Add(new KeyValuePair<CellPoint, List<TenorPriceCell>>(
                        currentCellPoint!,
                        priceCellRange));
                }
            }

            previousWasNull = currentIsNull;
        }

        return updatedPriceCellRanges;
    }
    
    private static bool IndexWithinCellRange(int index, int start, int end)
        => index >= start && index <= end;
}

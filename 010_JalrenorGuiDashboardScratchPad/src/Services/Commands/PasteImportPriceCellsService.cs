/*
 * Works out which live monthly prices should fill each column when a paste extends bound price
 * cells up or down a spreadsheet. GetImportPriceCells picks the source rows next to the target
 * area and builds one column range per copied column, stopping at the rightmost bound column. Each
 * column range is matched to a bound range in the same column that fully contains it. The bound
 * cell at the edge nearest the target gives a curve and a tenor, and that tenor locates an anchor
 * row among the monthly rows. The rows after or before that anchor, depending on the paste
 * direction, are then turned into prices for that curve.
 */
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Dashboard.ScratchPad.Extensions;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using DevExpress.Spreadsheet;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services.Commands;

internal class PasteImportPriceCellsService : IPasteImportPriceCellsService
{
    public List<IList<TenorPriceCell>> GetImportPriceCells(
        CellRange copyArea,
        CellRange targetArea,
        Dictionary<ColumnCellRange, IList<TenorPriceCell>> boundPriceCellRanges,
        IList<TenorPriceRowViewModel> tenorPriceRows)
    {
        // With no bindings there is nothing to read prices from, and the Max call below would
        // throw on an empty key set.
        if (boundPriceCellRanges.Count == 0)
        {
            return [];
        }

        // Only monthly rows take part, so every row position used later is an index into this
        // filtered list, not into all tenor rows.
        var monthPriceRows = tenorPriceRows.Where(row => row.RowTenorType == RowTenorType.Monthly).ToList();
        var lastBoundColumnIndex = boundPriceCellRanges.Keys.Max(r => r.ColumnIndex);
        if (lastBoundColumnIndex < copyArea.LeftColumnIndex)
        {
            return [];
        }

        // Column paste range is constrained by the rightmost bound column cell range.
        var numIdentityColumns = Math.Min(lastBoundColumnIndex, copyArea.RightColumnIndex)
                                 - copyArea.LeftColumnIndex + 1;

        // A copy area that starts above the target means the paste extends downwards; any other
        // layout is treated as extending upwards.
        var pasteDown = copyArea.TopRowIndex < targetArea.TopRowIndex;

        int priceCellsTopRowIndex;
        int priceCellsBottomRowIndex;

        if (pasteDown)
        {
            // When pasting down, the source rows are the copy height immediately above the target.
            // For example, copy rows 5-6 and target rows 7-9 give source rows 5 to 6.
            priceCellsBottomRowIndex = targetArea.TopRowIndex - 1;
            priceCellsTopRowIndex = priceCellsBottomRowIndex - copyArea.RowCount + 1;
        }
        else
        {
            // When pasting up, only the single row just below the target is used. For example,
            // target rows 7-9 give source row 10.
            priceCellsTopRowIndex = targetArea.BottomRowIndex + 1;
            priceCellsBottomRowIndex = priceCellsTopRowIndex;
        }

        return Enumerable.Range(copyArea.LeftColumnIndex, numIdentityColumns)
            .Select(idx => new ColumnCellRange(idx, priceCellsTopRowIndex, priceCellsBottomRowIndex))
            .ToList()
            .Select(range => GetColumnTenorPriceCells(range, targetArea.RowCount, pasteDown, boundPriceCellRanges, monthPriceRows))
            .ToList();
    }

    private static IList<TenorPriceCell> GetColumnTenorPriceCells(
        ColumnCellRange copyArea,
        int targetRowCount,
        bool pasteDown,
        Dictionary<ColumnCellRange, IList<TenorPriceCell>> boundPriceCellRanges,
        List<TenorPriceRowViewModel> tenorPriceRows)
    {
        // Only a binding in the same column that spans the source rows at both ends can supply the
        // starting tenor.
        var validBoundRanges = boundPriceCellRanges
            .Where(kvp => BoundRangeCoversCopyRange(kvp.Key, copyArea))
            .ToList();
        if (!validBoundRanges.Any())
        {
            return Array.Empty<TenorPriceCell>();
        }

        var firstBoundRangeCovered = validBoundRanges.First();

        // Offset into the bound cells of the source row nearest the target: the bottom row when
        // pasting down, the top row when pasting up. This makes the continuation start from the
        // edge cell.
        var boundPriceCellCopyIndex = pasteDown
              ? copyArea.BottomRowIndex - firstBoundRangeCovered.Key.TopRowIndex
              : copyArea.TopRowIndex - firstBoundRangeCovered.Key.TopRowIndex;
        var boundPriceCellCopy = firstBoundRangeCovered.Value[boundPriceCellCopyIndex];

        // The position of that tenor in the monthly rows is the anchor the continuation walks away
        // from.
        var boundPriceCellCopyRowIndex =
            tenorPriceRows.FindIndex(row => row.TenorValue == boundPriceCellCopy.Tenor);

        var priceRows = pasteDown
            ? GetTenorPriceRowsAfterIndex(tenorPriceRows, boundPriceCellCopyRowIndex, copyArea, targetRowCount)
            : GetTenorPriceRowsBeforeIndex(tenorPriceRows, boundPriceCellCopyRowIndex, copyArea, targetRowCount);

        // The list can hold null entries, for padding rows or for rows without a live price on the
        // curve; the trailing ! does not remove them.
        return priceRows
            .Select(row => GetTenorPriceOrNull(row, boundPriceCellCopy.CurveId))
            .ToList()!;
    }

    private static TenorPriceCell? GetTenorPriceOrNull(TenorPriceRowViewModel? row, int curveId)
    {
        if (row == null)
        {
            return null;
        }

        // Yields null if the row has no live price for the curve.
        var tenorPriceCellVm = row.PriceCells.FirstOrDefault(cell => cell.LivePrice != null && cell.PriceCellInfo().Id.Id == curveId);
        if (tenorPriceCellVm == null)
        {
            return null;
        }

        var priceInfo = tenorPriceCellVm.PriceCellInfo();
        // The imported value is the live mid price.
        return new TenorPriceCell(priceInfo.Id.Id, priceInfo.TenorValue, tenorPriceCellVm.LivePrice!.MidPrice);
    }

    private static List<TenorPriceRowViewModel> GetTenorPriceRowsAfterIndex(
        List<TenorPriceRowViewModel> tenorPriceRows, int tenorPriceRowIndex, ColumnCellRange copyArea, int targetRowCount)
    {
        // Takes up to max(copy height, target height) rows after the anchor, and fewer near the
        // end. For example, with 12 rows, anchor 3 and heights 1 and 3, it returns rows 4 to 6.
        var topRowIndex = tenorPriceRowIndex + 1;
        var numberOfRemainingRows = tenorPriceRows.Count - topRowIndex;
        var maxRowIndexToPasteDownTo = Math.Max(copyArea.RowCount, targetRowCount);
        var rowCount = Math.Min(numberOfRemainingRows, maxRowIndexToPasteDownTo);
        return tenorPriceRows.GetRange(topRowIndex, rowCount);
    }

    private static List<TenorPriceRowViewModel> GetTenorPriceRowsBeforeIndex(
        List<TenorPriceRowViewModel> tenorPriceRows, int tenorPriceRowIndex, ColumnCellRange copyArea, int targetRowCount)
    {
        // Always returns max(copy height, target height) entries ending just above the anchor,
        // padded with nulls at the front when too few rows exist. For example, anchor 2 with
        // heights 1 and 3 gives null, row 0, row 1.
        var topRowIndex = tenorPriceRowIndex - 1;
        var availableRows = tenorPriceRowIndex - 1 + 1;
        var maxRowIndexToPasteUpTo = Math.Max(copyArea.RowCount, targetRowCount);
        var numberOfRowsTotheTop = Math.Min(availableRows, maxRowIndexToPasteUpTo);
        var previousRowsToTheTop = topRowIndex - numberOfRowsTotheTop + 1;
        var missingRowsToFillAbove = Enumerable.Repeat(default(TenorPriceRowViewModel), maxRowIndexToPasteUpTo - numberOfRowsTotheTop).ToList();
        var rangeOfExistingRows = tenorPriceRows.GetRange(previousRowsToTheTop, numberOfRowsTotheTop);
        missingRowsToFillAbove.AddRange(rangeOfExistingRows);
        return missingRowsToFillAbove;
    }

    private static bool BoundRangeCoversCopyRange(ColumnCellRange boundRange, ColumnCellRange copyRange)
    {
        // True only when the columns match and the bound rows enclose the source rows at both
        // ends.
        return boundRange.ColumnIndex == copyRange.ColumnIndex &&
               boundRange.TopRowIndex <= copyRange.TopRowIndex &&
               boundRange.BottomRowIndex >= copyRange.BottomRowIndex;
    }
}

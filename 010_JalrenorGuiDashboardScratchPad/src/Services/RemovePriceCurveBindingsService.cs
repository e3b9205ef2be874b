/*
 * Builds a binding update that unbinds the price cells of the given curve ids. A selection service
 * picks the bound column ranges to drop, and for each one a clear service returns the bound ranges
 * to remove and the leftover ranges to add. All of these are gathered into one
 * PriceCellRangeBindingsUpdate, and no update is produced when nothing is selected.
 */
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;
using Jalrenor.Gui.Dashboard.ScratchPad.Services.Commands;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services;

internal class RemovePriceCurveBindingsService : IRemovePriceCurveBindingsService
{
    private readonly ISelectUnboundPriceCellRangesService _selectUnboundPriceCellRangesService;
    private readonly IClearBindingsService _clearBindingsService;

    public RemovePriceCurveBindingsService(
        ISelectUnboundPriceCellRangesService selectUnboundPriceCellRangesService, 
        IClearBindingsService clearBindingsService)
    {
        _selectUnboundPriceCellRangesService = selectUnboundPriceCellRangesService;
        _clearBindingsService = clearBindingsService;
    }

    public bool TryGetRemovePriceCurveBindingUpdate(IList<int> curveIds, 
        Dictionary<ColumnCellRange, IList<TenorPriceCell>> boundPriceCells,
        out PriceCellRangeBindingsUpdate? priceCellRangeBindingsUpdate)
    {
        var priceCellsToRemove = _selectUnboundPriceCellRangesService.GetUnboundPriceCellRanges(
            curveIds, boundPriceCells);

        // An empty selection returns false with a null update, so callers must check the return
        // value before using the out value.
        if (priceCellsToRemove.Count == 0)
        {
            priceCellRangeBindingsUpdate = null;
            return false;
        }
        
        var rangesToRemove = new List<CellPoint>();
        var rangesToAdd = new Dictionary<CellPoint, IList<TenorPriceCell>>();
        
        //Run through each returned cell range and clear the bindings for it
        priceCellsToRemove.ForEach(cellRange =>
        {
            // Each selected range lies in a single column, so its top and bottom cells share
            // ColumnIndex and mark the span handed to the clear service.
            var topLeft = new CellPoint(cellRange.ColumnIndex, cellRange.TopRowIndex);
            var bottomRight = new CellPoint(cellRange.ColumnIndex, cellRange.BottomRowIndex);

            var clearBindingUpdate =
                _clearBindingsService.GetClearBindingsUpdate(topLeft, bottomRight, boundPriceCells);
            
            rangesToRemove.AddRange(clearBindingUpdate.CellRangesToRemove);
            
            foreach (var (key, value) in clearBindingUpdate.CellRangesToAdd)
            {
                // Dictionary.Add throws if two clear updates produce the same start cell, because
                // all keys are merged into one dictionary.
                rangesToAdd.Add(key, value);
            }
        });

        priceCellRangeBindingsUpdate = new PriceCellRangeBindingsUpdate(rangesToAdd, rangesToRemove);
        return true;
    }
}

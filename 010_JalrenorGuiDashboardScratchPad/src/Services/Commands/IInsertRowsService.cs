/*
 * Two row-insertion contracts for rows between a top and a bottom index, each returning bindings
 * to add and remove: one for bound ranges that shift, one for ranges the insertion splits.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services.Commands;

public interface IInsertRowsService
{
    PriceCellRangeBindingsUpdate GetShiftedBoundPriceCells(
        int topRowIndex,
        int bottomRowIndex,
        Dictionary<ColumnCellRange, IList<TenorPriceCell>> boundPriceCells);

    PriceCellRangeBindingsUpdate GetSplitRangeBoundPriceCells(
        int topRowIndex,
        int bottomRowIndex,
        Dictionary<ColumnCellRange, IList<TenorPriceCell>> boundPriceCells);
}

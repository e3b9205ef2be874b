/*
 * Contract that returns bindings to add and remove when adjacent bound column ranges are merged,
 * given a top row index and the bound ranges.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services;

public interface IMergeColumnCellRangesService
{
    PriceCellRangeBindingsUpdate MergeAdjacentColumnCellRanges(
        int topRowIndex,
        Dictionary<ColumnCellRange, IList<TenorPriceCell>> boundPriceCellRanges);
}

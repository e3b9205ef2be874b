/*
 * Contract that compares ranges to paste with ranges already bound, both keyed by ColumnCellRange,
 * and returns the bindings to add and remove.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services;

public interface IPriceCellRangeBindingsUpdateService
{
    PriceCellRangeBindingsUpdate GetPriceCellRangeBindingsUpdate(
        Dictionary<ColumnCellRange, IList<TenorPriceCell>> pastePriceCellRanges,
        Dictionary<ColumnCellRange, IList<TenorPriceCell>> boundPriceCellRanges);
}

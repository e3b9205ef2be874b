/*
 * Contract that, given a rectangle from a top-left to a bottom-right CellPoint and the bound
 * ranges, returns the bindings to add and remove to clear it.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services;

public interface IClearBindingsService
{
    PriceCellRangeBindingsUpdate GetClearBindingsUpdate(
        CellPoint topLeft,
        CellPoint bottomRight,
        Dictionary<ColumnCellRange, IList<TenorPriceCell>> boundPriceCells);
}

/*
 * Contract that, for given curve ids and the bound ranges, returns the ColumnCellRange values it
 * treats as unbound.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services;

public interface ISelectUnboundPriceCellRangesService
{
    List<ColumnCellRange> GetUnboundPriceCellRanges(
        IList<int> curveIds,
        Dictionary<ColumnCellRange, IList<TenorPriceCell>> boundPriceCells);
}

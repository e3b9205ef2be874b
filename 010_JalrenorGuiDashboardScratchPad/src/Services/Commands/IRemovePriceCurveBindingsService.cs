/*
 * Try-pattern contract: for the given curve ids and bound ranges, the bool result reports whether
 * a PriceCellRangeBindingsUpdate was produced in the out parameter.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services.Commands;

public interface IRemovePriceCurveBindingsService
{
    bool TryGetRemovePriceCurveBindingUpdate(
        IList<int> curveIds,
        Dictionary<ColumnCellRange, IList<TenorPriceCell>> boundPriceCells,
        out PriceCellRangeBindingsUpdate? priceCellRangeBindingsUpdate);
}

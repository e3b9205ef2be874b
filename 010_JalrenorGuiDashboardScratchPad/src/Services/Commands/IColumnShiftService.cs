/*
 * Contract that shifts bound price cells by a column count from a given column and returns the
 * bindings to add and remove as a PriceCellRangeBindingsUpdate.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services.Commands;

public interface IColumnShiftService
{
    PriceCellRangeBindingsUpdate GetShiftedColumnsBindingsUpdate(
        int columnIndex,
        int shiftCount,
        Dictionary<CellPoint, IList<TenorPriceCell>> boundPriceCells);
}

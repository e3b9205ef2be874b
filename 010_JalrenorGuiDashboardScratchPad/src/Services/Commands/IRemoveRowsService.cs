/*
 * Contract that returns the bindings to add and remove when rows from the top to the bottom index
 * are removed and bound ranges shift or change.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services.Commands;

public interface IRemoveRowsService
{
    PriceCellRangeBindingsUpdate GetShiftedOrModifiedPriceCells(
        int topRowIndex,
        int bottomRowIndex,
        Dictionary<ColumnCellRange, IList<TenorPriceCell>> boundPriceCellRanges);
}

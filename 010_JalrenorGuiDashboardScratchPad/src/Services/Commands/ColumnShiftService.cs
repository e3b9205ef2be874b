/*
 * Computes how price-cell bindings move when columns shift: each binding at or right of the given
 * column is marked for unbinding and re-keyed by the shift, and both sets go back together for the
 * caller to apply.
 */
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services.Commands;

internal class ColumnShiftService : IColumnShiftService
{
    public PriceCellRangeBindingsUpdate GetShiftedColumnsBindingsUpdate(int columnIndex, int shiftCount, Dictionary<CellPoint, IList<TenorPriceCell>> boundPriceCells)
    {
        // The >= comparison makes the binding at columnIndex itself move too.
        var bindablesToShift = boundPriceCells.Where(kvp => kvp.Key.ColumnIndex >= columnIndex).ToList();

        var bindablesToUnbind = bindablesToShift.Select(b => b.Key).ToList();

        var shiftedBindables = new Dictionary<CellPoint, IList<TenorPriceCell>>();

        foreach (var (key, value) in bindablesToShift)
        {
            // Only the column changes, e.g. (3,7) with shiftCount 2 becomes (5,7); distinct keys
            // stay distinct, so Add cannot collide.
            var newKey = new CellPoint(key.ColumnIndex + shiftCount, key.RowIndex);
            shiftedBindables.Add(newKey, value);
        }

        return new PriceCellRangeBindingsUpdate(shiftedBindables, bindablesToUnbind);
    }
}

/*
 * Pairs price-cell bindings to add, keyed by CellPoint, with the CellPoints whose bindings are
 * removed; either side may be null.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Common;

/// <summary>
/// Takes additions first and removals second, the reverse of the property order below.
/// </summary>
public class PriceCellRangeBindingsUpdate(
    Dictionary<CellPoint, IList<TenorPriceCell>>? cellRangesToAdd,
    IList<CellPoint>? cellRangesToRemove)
{
    public IList<CellPoint>? CellRangesToRemove { get; } = cellRangesToRemove;

    public Dictionary<CellPoint, IList<TenorPriceCell>>? CellRangesToAdd { get; } = cellRangesToAdd;
}

/*
 * Writable side of the bound price-cell lookup. It adds to the reader a way to restore all
 * worksheets' cells, keyed by worksheet id and then CellPoint, to drop a worksheet, and to apply
 * additions and removals to one worksheet, which returns a CellPoint-keyed dictionary.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services;

public interface IBoundPriceCellsColumnLookup : IBoundPriceCellsColumnLookupReader
{
    void RestoreBoundPriceCells(
        Dictionary<int, Dictionary<CellPoint, IList<TenorPriceCell>>> bindings);

    void RemoveWorksheet(int worksheetId);

    Dictionary<CellPoint, IList<TenorPriceCell>> ApplyWorksheetBoundPriceCells(
        int worksheetId,
        Dictionary<CellPoint, IList<TenorPriceCell>>? bindingsToCreate,
        IList<CellPoint>? bindingsToRemove);
}

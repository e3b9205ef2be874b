/*
 * Read-only view of one worksheet's bound price cells, available keyed by single-column
 * ColumnCellRange or keyed by CellPoint.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services;

public interface IBoundPriceCellsColumnLookupReader
{
    Dictionary<ColumnCellRange, IList<TenorPriceCell>> GetWorksheetBoundPriceCellsByColumnCellRange(int worksheetId);

    Dictionary<CellPoint, IList<TenorPriceCell>> GetWorksheetBoundPriceCells(int worksheetId);
}

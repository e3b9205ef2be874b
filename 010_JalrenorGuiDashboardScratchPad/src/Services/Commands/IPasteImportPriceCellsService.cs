/*
 * Contract that, given the copy and target areas, the ranges already bound and the tenor price
 * rows, returns the price-cell columns to import, or null when the nullable result is empty.
 */
using System.Collections.Generic;
using DevExpress.Spreadsheet;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services.Commands;

public interface IPasteImportPriceCellsService
{
    List<IList<TenorPriceCell>>? GetImportPriceCells(
        CellRange copyArea,
        CellRange targetArea,
        Dictionary<ColumnCellRange, IList<TenorPriceCell>> boundPriceCellRanges,
        IList<TenorPriceRowViewModel> tenorPriceRows);
}

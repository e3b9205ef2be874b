/*
 * Contract that turns imported price-cell columns placed at an anchor CellPoint, with or without a
 * header row, into bindings to add and remove against the ranges already bound.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services.Commands;

public interface IImportPriceCellsService
{
    PriceCellRangeBindingsUpdate GetImportBindingsUpdate(
        CellPoint anchor,
        bool includeHeaderRow,
        IEnumerable<IList<TenorPriceCell>> priceCellsImport,
        Dictionary<ColumnCellRange, IList<TenorPriceCell>> boundPriceCellRanges);
}

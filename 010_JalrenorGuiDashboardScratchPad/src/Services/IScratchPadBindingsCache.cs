/*
 * Contract for a per-page, per-worksheet cache of bound price cells kept together with dashboard
 * settings. It exposes readers for both, restores a workbook's cells for a page, applies changes
 * to one worksheet, and drops a worksheet.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Dashboard.Common.Services.Settings;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services;

public interface IScratchPadBindingsCache
{
    IBoundPriceCellsColumnLookupReader LookupReader();

    IDashboardSettingsReader DashboardSettingsReader();

    void RestoreBindingsCacheAndDashboardSettings(
        int pageNumber,
        Dictionary<int, Dictionary<CellPoint, IList<TenorPriceCell>>> workbookPriceCells);

    /// <summary>
    /// Takes additions and removals keyed by CellPoint but returns the worksheet's cells keyed by
    /// ColumnCellRange.
    /// </summary>
    Dictionary<ColumnCellRange, IList<TenorPriceCell>> UpdateBindingsCacheAndDashboardSettings(
        int pageNumber,
        int worksheetId,
        Dictionary<CellPoint, IList<TenorPriceCell>>? bindingsToCreate,
        IList<CellPoint>? bindingsToRemove);

    void RemoveWorksheet(int pageNumber, int worksheetId);
}

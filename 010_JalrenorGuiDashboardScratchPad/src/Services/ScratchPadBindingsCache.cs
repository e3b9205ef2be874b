/*
 * Keeps an in-memory lookup of price cells bound to worksheet cells in step with the saved
 * dashboard settings for one scratch pad page. Each changing method first updates the lookup, then
 * builds worksheet settings from what the lookup holds through the settings factory, and finally
 * hands those settings with the page number to the settings service. The saved settings are
 * therefore derived from the lookup and not kept separately. Two accessors return the lookup and
 * the settings service through their reader interfaces.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.Gui.Dashboard.ScratchPad.Common;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;

namespace Jalrenor.Gui.Dashboard.ScratchPad.Services;

using Jalrenor.Gui.Dashboard.Common.Services.Settings;
using Jalrenor.Gui.Dashboard.Common.Settings;

internal class ScratchPadBindingsCache : IScratchPadBindingsCache
{
    private readonly IBoundPriceCellsColumnLookup _boundPriceCellsColumnLookup;
    private readonly IWorksheetSettingsFactory _worksheetSettingsFactory;
    private readonly IDashboardSettingsService _dashboardSettingsService;

    public ScratchPadBindingsCache(IBoundPriceCellsColumnLookup boundPriceCellsColumnLookup,
        IWorksheetSettingsFactory worksheetSettingsFactory, IDashboardSettingsService dashboardSettingsService)
    {
        _boundPriceCellsColumnLookup = boundPriceCellsColumnLookup;
        _worksheetSettingsFactory = worksheetSettingsFactory;
        _dashboardSettingsService = dashboardSettingsService;
    }

    public IBoundPriceCellsColumnLookupReader LookupReader()
    {
        return _boundPriceCellsColumnLookup;
    }

    public IDashboardSettingsReader DashboardSettingsReader()
    {
        return _dashboardSettingsService;
    }

    /// <summary>
    /// Replaces the lookup with the whole workbook map, keyed by worksheet id and then by cell
    /// point, then builds one settings object per worksheet and sends them to the settings service
    /// in a single call for the page.
    /// </summary>
    public void RestoreBindingsCacheAndDashboardSettings(int pageNumber,
        Dictionary<int, Dictionary<CellPoint, IList<TenorPriceCell>>> workbookPriceCells)
    {
        _boundPriceCellsColumnLookup.RestoreBoundPriceCells(workbookPriceCells);
        var worksheetSettings = workbookPriceCells.Select(kvp =>
        {
            // Each entry is split into the worksheet id and that worksheet's cell point to price
            // cells map, which the factory needs together.
            var (worksheetId, value) = kvp;
            return _worksheetSettingsFactory.CreateWorksheetSettings(worksheetId, value);
        }).ToArray();

        _dashboardSettingsService.UpdateScratchPadBindings(worksheetSettings, pageNumber);
    }

    /// <summary>
    /// The dictionary that the lookup returns after applying the creations and removals, not the
    /// raw inputs, is what the worksheet settings are built from. After saving, the same
    /// worksheet's bindings are read back from the lookup, grouped by column range, for the caller.
    /// </summary>
    public Dictionary<ColumnCellRange, IList<TenorPriceCell>> UpdateBindingsCacheAndDashboardSettings(
        int pageNumber, int worksheetId, Dictionary<CellPoint, IList<TenorPriceCell>> bindingsToCreate,
        IList<CellPoint> bindingsToRemove)
    {
        var updatedBindingDictionary =
            _boundPriceCellsColumnLookup.ApplyWorksheetBoundPriceCells(worksheetId, bindingsToCreate,
                bindingsToRemove);

        var worksheetSettings =
            _worksheetSettingsFactory.CreateWorksheetSettings(worksheetId, updatedBindingDictionary);

        // The settings update takes a collection, so the single worksheet's settings are wrapped
        // in a one-element array.
        _dashboardSettingsService.UpdateScratchPadBindings([worksheetSettings], pageNumber);

        return _boundPriceCellsColumnLookup.GetWorksheetBoundPriceCellsByColumnCellRange(worksheetId);
    }

    /// <summary>
    /// Drops the worksheet from the lookup and from the page's saved bindings, using the same
    /// worksheet id for both.
    /// </summary>
    public void RemoveWorksheet(int pageNumber, int worksheetId)
    {
        _boundPriceCellsColumnLookup.RemoveWorksheet(worksheetId);
        _dashboardSettingsService.RemoveWorksheetBindings(worksheetId, pageNumber);
    }
}

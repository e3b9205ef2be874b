/*
 * Routes each price-grid highlight command to the cell highlight service, then saves the resulting
 * highlight selections into the dashboard settings for the given page. Every mutating method takes
 * the same two steps: change highlight state on the cells (the whole lookup, tenor rows or curve
 * columns), then call UpdateSettingsHighlights with the full curve lookup. The saved selections
 * are always taken from priceCurveLookup, even when the change was made through tenorPriceRows, so
 * callers pass both. CanHighlightPriceCells only asks the highlight service and writes no
 * settings.
 */
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Dashboard.Common.Services.Settings;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.Services.GridSettings;

namespace Jalrenor.Gui.PriceGrid.Services.Command;

internal class CellHighlightCommandService : ICellHighlightCommandService
{
    private readonly ICellHighlightService _cellHighlightService;
    private readonly IPriceGridSettingsSelector _priceGridSettingsSelector;
    private readonly IDashboardSettingsService _dashboardSettingsService;

    public CellHighlightCommandService(
        ICellHighlightService cellHighlightService,
        IPriceGridSettingsSelector priceGridSettingsSelector,
        IDashboardSettingsService dashboardSettingsService)
    {
        _cellHighlightService = cellHighlightService;
        _priceGridSettingsSelector = priceGridSettingsSelector;
        _dashboardSettingsService = dashboardSettingsService;
    }

    public void HighlightSelectedPriceCells(
        Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup,
        int page)
    {
        // The cell change comes before the settings update, so the selections read back from the
        // lookup already include it.
        _cellHighlightService.HighlightSelectedPriceCells(priceCurveLookup);

        UpdateSettingsHighlights(priceCurveLookup, page);
    }

    public void HighlightSelectedTenorRowPriceCells(
        IList<TenorPriceRowViewModel> tenorPriceRows,
        Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup,
        int page)
    {
        // Only the rows go to the highlight service, but the settings step reads priceCurveLookup,
        // so the lookup has to cover the same cells for the saved selections to match.
        _cellHighlightService.HighlightSelectedTenorRowPriceCells(tenorPriceRows);

        UpdateSettingsHighlights(priceCurveLookup, page);
    }

    public void HighlightSelectedCurveColumnPriceCells(
        Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup,
        int page)
    {
        _cellHighlightService.HighlightSelectedCurveColumnPriceCells(priceCurveLookup);

        UpdateSettingsHighlights(priceCurveLookup, page);
    }

    public void ClearHighlightedPriceCells(
        Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup,
        int page)
    {
        _cellHighlightService.ClearHighlightedPriceCells(priceCurveLookup);

        UpdateSettingsHighlights(priceCurveLookup, page);
    }

    public void ClearHighlightedTenorRowPriceCells(
        IList<TenorPriceRowViewModel> tenorPriceRows,
        Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup,
        int page)
    {
        _cellHighlightService.ClearHighlightedTenorRowPriceCells(tenorPriceRows);

        UpdateSettingsHighlights(priceCurveLookup, page);
    }

    public void ClearHighlightedCurveColumnPriceCells(
        Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup,
        int page)
    {
        _cellHighlightService.ClearHighlightedCurveColumnPriceCells(priceCurveLookup);

        UpdateSettingsHighlights(priceCurveLookup, page);
    }

    public void ClearAllHighlightedPriceCells(
        Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup,
        int page)
    {
        // Clearing also ends in a settings update, so the page's stored highlights follow the
        // cleared state rather than keeping stale selections.
        _cellHighlightService.ClearAllHighlightedPriceCells(priceCurveLookup);

        UpdateSettingsHighlights(priceCurveLookup, page);
    }

    /// <summary>
    /// Query only: unlike the other public methods, it leaves the dashboard settings untouched.
    /// </summary>
    public bool CanHighlightPriceCells(
        Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup)
    {
         return _cellHighlightService.CanHighlightPriceCells(priceCurveLookup);
    }

    /// <summary>
    /// Shared by every mutating command: the selector turns the lookup into a selection set, and
    /// the dashboard settings service stores it under page.
    /// </summary>
    private void UpdateSettingsHighlights(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup, int page)
    {
        var selections = _priceGridSettingsSelector.GetPriceGridSelectedHighlights(priceCurveLookup);

        _dashboardSettingsService.UpdateHighlights(selections, page);
    }
}

/*
 * Gathers the selected monthly live-price cells for export, grouped by curve and ordered by the
 * on-screen order of the header bands. Both public methods build the same selected lookup and
 * order headers by AdjustedVisibleIndex, so the header list and the cell lists line up index for
 * index. A curve is left out of both when it has no selected monthly live-price cells or no header
 * band.
 */
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using Jalrenor.Gui.Markets.Common.Common;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;

namespace Jalrenor.Gui.PriceGrid.Services.Clipboard;

internal class ExportPriceCellsService : IExportPriceCellsService
{
    public List<string> GetHeadersForExport(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCellLookup, IEnumerable<LivePriceHeaderBandInfo> livePriceHeaders)
    {
        // Example: bands with AdjustedVisibleIndex 2, 0 and 1 are emitted in the order 0, 1, 2.
        var orderHeaders = livePriceHeaders.OrderBy(h => h.AdjustedVisibleIndex);

        var selectedLookup = GetSelectedPriceCellsLookup(priceCellLookup);
        return orderHeaders.Where(band => selectedLookup.ContainsKey(band.LinkedCurve))
                           .Select(band => band.Header)
                           .ToList();
    }

    public List<List<TenorPriceCell>> GetPriceCellsForExport(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCellLookup, IEnumerable<LivePriceHeaderBandInfo> livePriceHeaders)
    {
        var orderHeaders = livePriceHeaders.OrderBy(h => h.AdjustedVisibleIndex);
       
        var selectedLookup = GetSelectedPriceCellsLookup(priceCellLookup);
        // Each inner list holds one curve's cells in their stored order, each turned into its id,
        // tenor value and mid price.
        return orderHeaders.Where(band => selectedLookup.ContainsKey(band.LinkedCurve))
                          .Select(band => selectedLookup[band.LinkedCurve])
                          .Select(cells => cells.Select(pc => new TenorPriceCell(
                              pc.PriceCellInfo().Id.Id,
                              pc.PriceCellInfo().TenorValue,
                              pc.LivePrice.MidPrice)).ToList())
                          .ToList();
    }

    private static Dictionary<LinkedCurve, List<PriceCellViewModel>> GetSelectedPriceCellsLookup(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCellLookup)
    {
        var selectedLookup = new Dictionary<LinkedCurve, List<PriceCellViewModel>>();

        foreach ((var key, var cells) in priceCellLookup)
        {
            var selectedCells = cells.Where(pc => pc.PriceCellInfo().CellType == ColumnType.LivePrice &&
                                                  pc.PriceCellInfo().TenorType == RowTenorType.Monthly &&
                                                  pc.IsSelected).ToList();

            // Curves with nothing selected are omitted, so ContainsKey doubles as the "has a
            // selection" test in both public methods.
            if (selectedCells.Count > 0)
            {
                selectedLookup.Add(key, selectedCells);
            }
        }
        return selectedLookup;
    }
}

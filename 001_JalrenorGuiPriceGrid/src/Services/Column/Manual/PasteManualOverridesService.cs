/*
 * Pastes clipboard prices into the manual override mid prices of monthly price cells. Nothing
 * happens when the target cell is not monthly or the clipboard gives no prices. With exactly one
 * monthly cell selected, the prices fill consecutive monthly cells starting at the target. With
 * several selected and a single clipboard price, that price is copied into each selected monthly
 * cell. Any other combination is ignored.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.Services.Clipboard;

namespace Jalrenor.Gui.PriceGrid.Services.Column.Manual;

internal class PasteManualOverridesService : IPasteManualOverridesService
{
    private readonly IClipboardService _clipboardService;

    public PasteManualOverridesService(IClipboardService clipboardService)
    {
        _clipboardService = clipboardService;
    }

    public void PastePriceCells(PriceCellViewModel priceCellViewModel, List<PriceCellViewModel> priceCells)
    {
        if (priceCellViewModel.PriceCellInfo().TenorType is not RowTenorType.Monthly)
        {
            return;
        }

        var clipboardPrices = _clipboardService.GetPricesFromClipboard();
        if (clipboardPrices is null or { Count: 0 })
        {
            return;
        }

        // Non-monthly rows are removed first, so a pasted range runs through consecutive monthly
        // cells and skips the rows in between.
        var filteredMonthsPriceCells = priceCells.Where(cell => cell.PriceCellInfo().TenorType is RowTenorType.Monthly).ToList();
        var filteredSelectedPriceCells = filteredMonthsPriceCells.Where(pc => pc.IsSelected).ToList();

        // The single selected cell is counted but not compared with the target. The range paste
        // starts at priceCellViewModel wherever the selection is.
        if (filteredSelectedPriceCells.Count == 1)
        {
            PastePriceRange(clipboardPrices, priceCellViewModel, filteredMonthsPriceCells);
        }
        else if (filteredSelectedPriceCells.Count > 1 && clipboardPrices.Count == 1)
        {
            PastePriceDuplicate(clipboardPrices[0], filteredSelectedPriceCells);
        }
    }

    private static void PastePriceRange(IReadOnlyList<decimal> prices, PriceCellViewModel priceCell, List<PriceCellViewModel> priceCells)
    {
        var index = priceCells.IndexOf(priceCell);
        if (index == -1)
        {
            return;
        }

        // For example, with 12 monthly cells, the target at index 9 and 4 prices, 12 - 9 = 3 is
        // less than 4, so the paste is abandoned with nothing written. With 3 prices it fills
        // indices 9 to 11.
        if (priceCells.Count - index < prices.Count)
        {
            // not enough cells to paste
            return;
        }

        var selectedPriceCells = priceCells.GetRange(index, prices.Count).ToList();
        for (var i = 0; i < prices.Count; i++)
        {
            // Each assignment raises a MidPrice change, which ManualOverridesChangedService reacts
            // to for cells it is subscribed to.
            selectedPriceCells[i].ManualOverride.MidPrice = prices[i];
        }
    }

    /// <summary>
    /// Reached only when several cells are selected and the clipboard holds exactly one price.
    /// </summary>
    private static void PastePriceDuplicate(decimal price, List<PriceCellViewModel> priceCells)
    {
        priceCells.ForEach(pc => pc.ManualOverride.MidPrice = price);
    }
}

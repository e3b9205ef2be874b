/*
 * Copies the mid prices of selected grid cells to the clipboard, one list per curve in the
 * dictionary's enumeration order. When monthOnly is set, only monthly tenor cells count.
 * CanCopySelectedPrices and CopySelectedPrices use the same selection, so the copy does nothing
 * exactly when the check reports false.
 */
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.Services.Clipboard;

internal class PriceGridClipboardService : IPriceGridClipboardService
{
    private readonly IClipboardService _clipboardService;
    
    public PriceGridClipboardService(IClipboardService clipboardService)
    {
        _clipboardService = clipboardService;
    }

    public bool CanCopySelectedPrices(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup, bool monthOnly)
    {
        var prices = GetSelectedPrices(priceCurveLookup, monthOnly);

        return prices.Count > 0;
    }

    public void CopySelectedPrices(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup, bool monthOnly)
    {
        var prices = GetSelectedPrices(priceCurveLookup, monthOnly);

        // An empty selection returns before touching the clipboard service.
        if (prices.Count == 0)
        {
            return;
        }

        _clipboardService.CopyPricesToClipboard(prices);
    }

    /// <summary>
    /// Mid prices may be null and are copied as nulls in their cell's position.
    /// </summary>
    private static List<IList<decimal?>> GetSelectedPrices(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup, bool monthOnly)
    {
        // The trailing Where drops curves with no matching cell rather than passing empty lists.
        // Cast gives the List<IList<decimal?>> shape the clipboard service takes.
        return priceCurveLookup
              .Select(kvp =>
                      {
                          if (!monthOnly)
                          {
                              return kvp.Value.Where(cell => cell.IsSelected).Select(cell => cell.MidPrice).ToList();
                          }
                          else
                          {
                              return kvp.Value
                                        .Where(cell => cell.PriceCellInfo().TenorType == RowTenorType.Monthly && cell.IsSelected)
                                        .Select(cell => cell.MidPrice)
                                        .ToList();
                          }
                      })
              .Where(prices => prices.Count > 0)
              .Cast<IList<decimal?>>()
              .ToList();
    }
}

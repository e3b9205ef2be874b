namespace Jalrenor.Gui.PriceGrid.Services.Clipboard;

using System.Collections.Generic;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Markets.Common.ViewModels.Price;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

/// <summary>
/// Defines the <see cref="IExportPriceCellsService" />.
/// </summary>
public interface IExportPriceCellsService
{
    /// <summary>
    /// The GetHeadersForExport.
    /// </summary>
    /// <param name="priceCellLookup">The priceCellLookup<see cref="Dictionary{LinkedCurve, List{PriceCellViewModel}}"/>.</param>
    /// <param name="livePriceHeaders">The livePriceHeaders<see cref="IEnumerable{LivePriceHeaderBandInfo}"/>.</param>
    /// <returns>The <see cref="List{string}"/>.</returns>
    List<string> GetHeadersForExport(
        Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCellLookup,
        IEnumerable<LivePriceHeaderBandInfo> livePriceHeaders);

    /// <summary>
    /// The GetPriceCellsForExport.
    /// </summary>
    /// <param name="priceCellLookup">The priceCellLookup<see cref="Dictionary{LinkedCurve, List{PriceCellViewModel}}"/>.</param>
    /// <param name="livePriceHeaders">The livePriceHeaders<see cref="IEnumerable{LivePriceHeaderBandInfo}"/>.</param>
    /// <returns>The <see cref="List{List{TenorPriceCell}}"/>.</returns>
    List<List<TenorPriceCell>> GetPriceCellsForExport(
        Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCellLookup,
        IEnumerable<LivePriceHeaderBandInfo> livePriceHeaders);
}

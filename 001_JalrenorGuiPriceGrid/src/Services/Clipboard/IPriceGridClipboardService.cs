namespace Jalrenor.Gui.PriceGrid.Services.Clipboard;

using System.Collections.Generic;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

/// <summary>
/// Defines the <see cref="IPriceGridClipboardService" />.
/// </summary>
public interface IPriceGridClipboardService
{
    /// <summary>
    /// The CopySelectedPrices.
    /// </summary>
    /// <param name="priceCurveLookup">The priceCurveLookup<see cref="Dictionary{LinkedCurve, List{PriceCellViewModel}}"/>.</param>
    /// <param name="monthOnly">The monthOnly<see cref="bool"/>.</param>
    void CopySelectedPrices(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup, bool monthOnly);

    /// <summary>
    /// The <see cref="CanCopySelectedPrices"/>.
    /// </summary>
    /// <param name="priceCurveLookup">The priceCurveLookup<see cref="Dictionary{LinkedCurve, List{PriceCellViewModel}}"/>.</param>
    /// <param name="monthOnly">The monthOnly<see cref="bool"/>.</param>
    /// <returns>The <see cref="bool"/>.</returns>
    bool CanCopySelectedPrices(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup, bool monthOnly);
}

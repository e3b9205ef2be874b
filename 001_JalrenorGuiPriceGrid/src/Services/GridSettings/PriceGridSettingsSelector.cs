/*
 * Reads back which tenors are marked in the price grid, one method per flag: selected average,
 * selected spread and highlight. Each takes the curve-to-cells lookup and returns, for each curve
 * with at least one flagged cell, the TenorValue of every flagged cell in list order.
 */
using System.Collections.Generic;
using System.Linq;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.Services.GridSettings;

internal class PriceGridSettingsSelector : IPriceGridSettingsSelector
{
    /// <summary>
    /// Cells with a null LivePrice fail the property pattern and are skipped. For example, cells
    /// with tenors 1, 3 and 6 where 3 and 6 are selected averages give [3, 6]; a curve with none is
    /// left out rather than mapped to an empty array.
    /// </summary>
    public Dictionary<LinkedCurve, int[]> GetPriceGridSelectedAverages(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup)
    {
        return priceCurveLookup
            .Where(kvp => kvp.Value.Any(pc => pc.LivePrice is {IsSelectedAverage: true}))
            .ToDictionary(kvp => kvp.Key, kvp => kvp.Value.Where(pc => pc.LivePrice is {IsSelectedAverage: true}).Select(pc => pc.PriceCellInfo().TenorValue).ToArray());
    }

    public Dictionary<LinkedCurve, int[]> GetPriceGridSelectedSpreads(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup)
    {
        return priceCurveLookup
            .Where(kvp => kvp.Value.Any(pc => pc.LivePrice is {IsSelectedSpread: true}))
            .ToDictionary(kvp => kvp.Key, kvp => kvp.Value.Where(pc => pc.LivePrice is {IsSelectedSpread: true}).Select(pc => pc.PriceCellInfo().TenorValue).ToArray());
    }

    public Dictionary<LinkedCurve, int[]> GetPriceGridSelectedHighlights(Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup)
    {
        return priceCurveLookup
            .Where(kvp => kvp.Value.Any(pc => pc.LivePrice is {IsHighlighted: true}))
            .ToDictionary(kvp => kvp.Key, kvp => kvp.Value.Where(pc => pc.LivePrice is {IsHighlighted: true}).Select(pc => pc.PriceCellInfo().TenorValue).ToArray());
    }
}

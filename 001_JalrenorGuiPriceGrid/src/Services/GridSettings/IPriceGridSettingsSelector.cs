/*
 * Reads selection state out of the lookup from linked curve to price cells. Averages, spreads and
 * highlights each get their own query, and each query returns a dictionary from linked curve to an
 * int array.
 */
using System.Collections.Generic;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.Services.GridSettings;

public interface IPriceGridSettingsSelector
{
    Dictionary<LinkedCurve, int[]> GetPriceGridSelectedAverages(
        Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup);

    Dictionary<LinkedCurve, int[]> GetPriceGridSelectedSpreads(
        Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup);

    Dictionary<LinkedCurve, int[]> GetPriceGridSelectedHighlights(
        Dictionary<LinkedCurve, List<PriceCellViewModel>> priceCurveLookup);
}

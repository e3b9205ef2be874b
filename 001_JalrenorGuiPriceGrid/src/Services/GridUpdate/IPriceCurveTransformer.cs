/*
 * Updates a read-only list of price cell view models from a price curve.
 */
using System.Collections.Generic;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.Services.GridUpdate;

public interface IPriceCurveTransformer
{
    void UpdatePriceCellsFromPriceCurve(IReadOnlyList<PriceCellViewModel> priceCells, PriceCurve priceCurve);
}

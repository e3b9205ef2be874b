/*
 * Allocates live prices, given the live band headers, the live price streams and a lookup from
 * each linked curve to its price cells. The method is void, so all of its effects act on the
 * arguments or on other state.
 */
using System.Collections.Generic;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.PriceGrid.Services.PriceStream.LivePrice;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.GridBuilder;

public interface ILiveCurveBandAllocationService
{
    void AllocatePrices(IList<LivePriceHeaderBandInfo> bandHeaders,
        IList<ILivePriceStreamService> priceStreams,
        Dictionary<LinkedCurve, List<PriceCellViewModel>> curveLookup);
}

/*
 * Allocates manual curves, given the manual band headers, the manual price streams and the lookup
 * from linked curve to price cells. It returns nothing, like the live allocation service.
 */
using System.Collections.Generic;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.Services.PriceStream.Manual;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

namespace Jalrenor.Gui.PriceGrid.Services.GridBuilder;

public interface IManualCurveBandAllocationService
{
    void AllocateCurves(IList<ManualPriceHeaderBandInfo> bandHeaders, IList<IManualPriceStreamService> priceStreams,
        Dictionary<LinkedCurve, List<PriceCellViewModel>> curveLookup);
}

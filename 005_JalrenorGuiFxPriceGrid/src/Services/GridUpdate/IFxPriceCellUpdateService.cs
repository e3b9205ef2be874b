/*
 * Declares a service that writes a read-only list of curve points into a read-only list of
 * existing price cell view models, with a dispatcher service passed in.
 */
using System.Collections.Generic;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Fx.PriceGrid.Common;
using Jalrenor.Gui.Fx.PriceGrid.ViewModels;

namespace Jalrenor.Gui.Fx.PriceGrid.Services.GridUpdate
{
    public interface IFxPriceCellUpdateService
    {
        void UpdateFxPriceCellsFromCurve(
            IReadOnlyList<FxPriceCellViewModel> priceCells, 
            IReadOnlyList<FxCurvePoint> fxPrices,
            IDispatcherExecutionService dispatcher);
    }
}

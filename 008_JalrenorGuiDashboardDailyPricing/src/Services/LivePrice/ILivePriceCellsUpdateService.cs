/*
 * Updates a list of live price cells from a price curve; the caller also supplies a dispatcher
 * execution service.
 */
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.LivePrice;

public interface ILivePriceCellsUpdateService
{
    void UpdatePriceCells(IList<LivePriceCell> priceCells, PriceCurve priceCurve, IDispatcherExecutionService dispatcher);
}

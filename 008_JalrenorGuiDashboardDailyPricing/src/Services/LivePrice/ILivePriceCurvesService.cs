/*
 * Produces an observable of lists of live price stream services for a parent curve id and a
 * monthly curve id.
 */
using Jalrenor.Gui.Common.PriceGrid.Services.PriceStream.LivePrice;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.LivePrice;

public interface ILivePriceCurvesService
{
    IObservable<List<ILivePriceStreamService>> GenerateLivePrices(int parentCurveId, int monthlyCurveId);
}

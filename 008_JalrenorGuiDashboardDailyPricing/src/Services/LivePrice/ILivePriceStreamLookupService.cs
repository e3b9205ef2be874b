/*
 * Accepts a list of live price stream services through Update and exposes an observable dictionary
 * that maps linked curves to live price stream services.
 */
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.PriceGrid.Services.PriceStream.LivePrice;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.LivePrice;

public interface ILivePriceStreamLookupService
{
    void Update(IList<ILivePriceStreamService> livePriceStreams);

    IObservable<Dictionary<LinkedCurve, ILivePriceStreamService>> LivePriceStreams { get; }
}

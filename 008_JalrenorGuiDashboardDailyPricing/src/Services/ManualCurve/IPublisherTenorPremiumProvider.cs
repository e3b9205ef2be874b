/*
 * Provides the current publisher tenor premium for a curve id; the publisher id itself is supplied
 * as an observable.
 */
using Jalrenor.DataContracts.Curve;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.ManualCurve;

public interface IPublisherTenorPremiumProvider
{
    IObservable<PublisherTenorPremium> GetCurrentPublisherTenorPremium(int curveId, IObservable<int> publisherId);
}

using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;

namespace Jalrenor.Gui.Common.Services;

/// <summary>
/// The live stream of each curve, replaying its latest value to late subscribers.
/// </summary>
public interface IPriceCurveSubscriptionManager
{
    IObservable<FxPriceCurve> GetFxCurve(int id);

    IObservable<PriceCurve> GetPriceCurve(LinkedCurve linkedCurve);
}

using Jalrenor.DataContracts.DerivedCurves;

namespace Jalrenor.Gui.Common.Services;

/// <summary>
/// Subscribes live price and FX curves at the curve publisher; the prices arrive through
/// <see cref="IPriceCurveSubscriptionManager"/>.
/// </summary>
public interface IPriceCurveService
{
    void SubscribeToFxCurves(List<int> ids);

    void UnsubscribeFromFxCurves(List<int> ids);

    void SubscribeToPriceCurves(IEnumerable<LinkedCurve> linkedCurves);

    void UnsubscribeFromPriceCurves(IEnumerable<LinkedCurve> linkedCurves);
}

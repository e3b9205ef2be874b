using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.PriceGrid.Model;
using Jalrenor.Gui.Common.Services;

namespace Jalrenor.Gui.Common.PriceGrid.Services.PriceStream.LivePrice;

/// <summary>
/// Follows the live prices of one curve from the curve publisher. SetDetails starts it.
/// </summary>
internal sealed class LivePriceStreamService : ILivePriceStreamService
{
    private readonly IPriceCurveSubscriptionManager _subscriptionManager;
    private readonly BehaviorSubject<PriceCurve> _priceCurve = new(null);
    private IDisposable _subscription;
    private PriceCurveDetails _details;

    public LivePriceStreamService(IPriceCurveSubscriptionManager subscriptionManager)
    {
        _subscriptionManager = subscriptionManager;
    }

    public IObservable<PriceCurve> PriceCurve => _priceCurve.AsObservable();

    public PriceCurve PriceCurveSnapshot { get; private set; }

    public void SetDetails(PriceCurveDetails details)
    {
        _details = details;
        _subscription?.Dispose();
        _subscription = _subscriptionManager.GetPriceCurve(details.LinkedCurve)
            .Subscribe(curve =>
            {
                // The snapshot is set before OnNext, so a subscriber reading it sees this curve.
                PriceCurveSnapshot = curve;
                _priceCurve.OnNext(curve);
            });
    }

    public PriceCurveDetails GetDetails() => _details;

    public void Dispose()
    {
        _subscription?.Dispose();
        _priceCurve.OnCompleted();
    }
}

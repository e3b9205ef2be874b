/*
 * Describes the curve publisher hub to its users: the connection to watch or restart, three push
 * streams, and paired subscribe and unsubscribe calls for price curves by linked curve and for FX
 * curves by integer id.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;

namespace Jalrenor.Gui.Common.Services.Connection.Publication;

/// <summary>
/// The curve publisher hub: live curve pushes and the curve subscriptions.
/// </summary>
public interface ICurvePublisherHubSubscriber
{
    IHubConnectionService Connection { get; }

    IObservable<(LinkedCurve LinkedCurve, PriceCurve PriceCurve)> PriceCurves { get; }

    IObservable<(int FxCurveId, FxPriceCurve FxPriceCurve)> FxPriceCurves { get; }

    IObservable<List<ManualCurveDefinition<MonthlyTenor>>> ManualOverrides { get; }

    Task SubscribePriceCurves(List<LinkedCurve> linkedCurves);

    Task UnsubscribePriceCurves(List<LinkedCurve> linkedCurves);

    Task SubscribeFxCurves(List<int> fxCurveIds);

    Task UnsubscribeFxCurves(List<int> fxCurveIds);
}

/*
 * Opens the curve publisher hub connection, turns its three push methods into streams, and sends
 * curve subscribe and unsubscribe requests over the same connection. Price and FX curve pushes
 * arrive as two hub arguments and are packed into one tuple per push; manual overrides arrive as
 * one list.
 */
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Configuration;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;

namespace Jalrenor.Gui.Common.Services.Connection.Publication;

/// <summary>
/// The handlers are registered before the connection starts, so no push is missed. A subscribe is
/// answered by the backend with the current curve for every id.
/// </summary>
public class CurvePublisherHubSubscriber : ICurvePublisherHubSubscriber
{
    /// <summary>
    /// Plain subjects: a push that arrives while no one is subscribed is not kept.
    /// </summary>
    private readonly Subject<(LinkedCurve, PriceCurve)> _priceCurves = new();
    private readonly Subject<(int, FxPriceCurve)> _fxPriceCurves = new();
    private readonly Subject<List<ManualCurveDefinition<MonthlyTenor>>> _manualOverrides = new();

    public CurvePublisherHubSubscriber(IHubConnectionService connection, IConfigProvider configProvider)
    {
        Connection = connection;
        Connection.Initialize("CurvePublisher", configProvider.Configuration.CurvePublisherHubUrl);
        // A PriceCurve push with linked curve L and curve C is emitted as the tuple (L, C), named
        // LinkedCurve and PriceCurve on the public stream.
        Connection.Client.On<LinkedCurve, PriceCurve>("PriceCurve", (linkedCurve, curve) => _priceCurves.OnNext((linkedCurve, curve)));
        Connection.Client.On<int, FxPriceCurve>("FxPriceCurve", (id, curve) => _fxPriceCurves.OnNext((id, curve)));
        Connection.Client.On<List<ManualCurveDefinition<MonthlyTenor>>>("ManualOverrides", _manualOverrides.OnNext);
    }

    public IHubConnectionService Connection { get; }

    public IObservable<(LinkedCurve LinkedCurve, PriceCurve PriceCurve)> PriceCurves => _priceCurves.AsObservable();

    public IObservable<(int FxCurveId, FxPriceCurve FxPriceCurve)> FxPriceCurves => _fxPriceCurves.AsObservable();

    public IObservable<List<ManualCurveDefinition<MonthlyTenor>>> ManualOverrides => _manualOverrides.AsObservable();

    /// <summary>
    /// Sends the list to the hub method of the same name, and the task completes once the message
    /// is sent; the curves then arrive on PriceCurves. Nothing in this class records the list, so
    /// this class does not repeat the request after a reconnect.
    /// </summary>
    public Task SubscribePriceCurves(List<LinkedCurve> linkedCurves) => Connection.Client.SendAsync("SubscribePriceCurves", linkedCurves);

    public Task UnsubscribePriceCurves(List<LinkedCurve> linkedCurves) => Connection.Client.SendAsync("UnsubscribePriceCurves", linkedCurves);

    public Task SubscribeFxCurves(List<int> fxCurveIds) => Connection.Client.SendAsync("SubscribeFxCurves", fxCurveIds);

    public Task UnsubscribeFxCurves(List<int> fxCurveIds) => Connection.Client.SendAsync("UnsubscribeFxCurves", fxCurveIds);
}

/*
 * Sends curves from the curve publisher to one replay subject per key: price curves by linked
 * curve, FX curves by id. A subject is made on first use, by either a push or a request. A caller
 * can therefore subscribe before any curve arrives, and a caller who subscribes late still gets
 * the latest curve.
 */
using System.Collections.Concurrent;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.Services.Connection.Publication;

namespace Jalrenor.Gui.Common.Services;

/// <summary>
/// Routes every curve the curve publisher pushes to the stream of its id.
/// </summary>
public class PriceCurveSubscriptionManager : IPriceCurveSubscriptionManager
{
    private readonly ConcurrentDictionary<LinkedCurve, ReplaySubject<PriceCurve>> _priceCurves = new();
    private readonly ConcurrentDictionary<int, ReplaySubject<FxPriceCurve>> _fxCurves = new();

    public PriceCurveSubscriptionManager(ICurvePublisherHubSubscriber hubSubscriber)
    {
        hubSubscriber.PriceCurves.Subscribe(update => GetSubject(_priceCurves, update.LinkedCurve).OnNext(update.PriceCurve));
        hubSubscriber.FxPriceCurves.Subscribe(update => GetSubject(_fxCurves, update.FxCurveId).OnNext(update.FxPriceCurve));
    }

    public IObservable<FxPriceCurve> GetFxCurve(int id) => GetSubject(_fxCurves, id).AsObservable();

    public IObservable<PriceCurve> GetPriceCurve(LinkedCurve linkedCurve) => GetSubject(_priceCurves, linkedCurve).AsObservable();

    /// <summary>
    /// A ReplaySubject of size 1 keeps only the latest curve. GetOrAdd on the concurrent dictionary
    /// stores one subject per key even when a push and a request race.
    /// </summary>
    private static ReplaySubject<T> GetSubject<TKey, T>(ConcurrentDictionary<TKey, ReplaySubject<T>> subjects, TKey key) where TKey : notnull =>
        subjects.GetOrAdd(key, _ => new ReplaySubject<T>(1));
}

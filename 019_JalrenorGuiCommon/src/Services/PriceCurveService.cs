/*
 * Two lock-guarded count dictionaries, one keyed by LinkedCurve and one by FX curve id, record
 * subscribers; each public call updates its dictionary, then hands the hub call to Send.
 * Subscribes forward every requested key; unsubscribes forward only keys whose count fell to zero.
 * Each Connected event runs SubscribeAll over a locked snapshot of both key sets.
 */
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.Services.Connection.Publication;
using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.Common.Services;

/// <summary>
/// Counts the subscribers of each curve, so a curve is unsubscribed only when its last subscriber
/// leaves, and subscribes every counted curve again after each (re)connect. Every subscribe is sent,
/// so the backend answers each caller with the current curves.
/// </summary>
public class PriceCurveService : IPriceCurveService
{
    private readonly ICurvePublisherHubSubscriber _hubSubscriber;
    private readonly ILogger _log;
    private readonly Dictionary<LinkedCurve, int> _priceCurves = new();
    private readonly Dictionary<int, int> _fxCurves = new();
    private readonly object _lock = new();

    public PriceCurveService(ICurvePublisherHubSubscriber hubSubscriber, ILoggerFactory loggerFactory)
    {
        _hubSubscriber = hubSubscriber;
        _log = loggerFactory.Create(GetType().Name);
        _hubSubscriber.Connection.Connected.Subscribe(_ => SubscribeAll());
    }

    public void SubscribeToFxCurves(List<int> ids)
    {
        Add(_fxCurves, ids);
        Send(() => _hubSubscriber.SubscribeFxCurves(ids));
    }

    public void UnsubscribeFromFxCurves(List<int> ids)
    {
        var dropped = Remove(_fxCurves, ids);
        // Example: curve 3 subscribed twice then unsubscribed once goes from count 2 to 1, dropped
        // is empty, and the hub receives an empty list.
        Send(() => _hubSubscriber.UnsubscribeFxCurves(dropped));
    }

    public void SubscribeToPriceCurves(IEnumerable<LinkedCurve> linkedCurves)
    {
        // Materialized once so a lazy input is enumerated a single time and the same curves are
        // counted and sent.
        var curves = linkedCurves.ToList();
        Add(_priceCurves, curves);
        Send(() => _hubSubscriber.SubscribePriceCurves(curves));
    }

    public void UnsubscribeFromPriceCurves(IEnumerable<LinkedCurve> linkedCurves)
    {
        var dropped = Remove(_priceCurves, linkedCurves);
        Send(() => _hubSubscriber.UnsubscribePriceCurves(dropped));
    }

    private void SubscribeAll()
    {
        List<LinkedCurve> priceCurves;
        List<int> fxCurves;
        lock (_lock)
        {
            // Copied under the lock so concurrent Add or Remove calls cannot change the lists
            // while they are being sent.
            priceCurves = _priceCurves.Keys.ToList();
            fxCurves = _fxCurves.Keys.ToList();
        }

        Send(() => _hubSubscriber.SubscribePriceCurves(priceCurves));
        Send(() => _hubSubscriber.SubscribeFxCurves(fxCurves));
    }

    private void Add<T>(Dictionary<T, int> counts, IEnumerable<T> keys) where T : notnull
    {
        lock (_lock)
        {
            foreach (var key in keys)
            {
                // A new key reads as 0, so its first subscriber sets the count to 1.
                counts[key] = counts.GetValueOrDefault(key) + 1;
            }
        }
    }

    private List<T> Remove<T>(Dictionary<T, int> counts, IEnumerable<T> keys) where T : notnull
    {
        var dropped = new List<T>();
        lock (_lock)
        {
            foreach (var key in keys)
            {
                // Keys with no count are skipped, so extra unsubscribes never go below zero or
                // reach the hub.
                if (!counts.TryGetValue(key, out var count)) continue;
                if (count > 1)
                {
                    counts[key] = count - 1;
                }
                else
                {
                    counts.Remove(key);
                    dropped.Add(key);
                }
            }
        }

        return dropped;
    }

    /// <summary>
    /// Nothing is sent while disconnected; the next connect subscribes every counted curve.
    /// </summary>
    private async void Send(Func<Task> send)
    {
        if (!_hubSubscriber.Connection.IsConnected) return;

        try
        {
            // Send is async void, so callers return before the hub call ends and a failure
            // surfaces only in this log.
            await send().ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            _log.Warn($"Curve subscription call failed : {ex.Message}");
        }
    }
}

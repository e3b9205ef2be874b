/*
 * Keeps one live stream per linked curve shown by a grid and brings that set in line with a new
 * curve list. RefreshPriceStreams changes the held streams and the publisher subscriptions as soon
 * as it is called; only the wait for first prices runs when its result is subscribed.
 */
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.PriceGrid.Model;
using Jalrenor.Gui.Common.Services;

namespace Jalrenor.Gui.Common.PriceGrid.Services.PriceStream.LivePrice;

/// <summary>
/// Holds the live streams of the curves one grid shows and their subscriptions at the curve
/// publisher.
/// </summary>
internal sealed class LivePriceStreamSubscriptionService : ILivePriceStreamSubscriptionService
{
    /// <summary>
    /// Once this wait ends, the stream list is emitted even if some streams have not yet priced.
    /// </summary>
    private static readonly TimeSpan FirstPricesTimeout = TimeSpan.FromSeconds(5);

    private readonly IPriceCurveService _priceCurveService;
    private readonly IServiceFactory<ILivePriceStreamService> _streamFactory;
    private readonly List<ILivePriceStreamService> _streams = new();

    public LivePriceStreamSubscriptionService(IPriceCurveService priceCurveService, IServiceFactory<ILivePriceStreamService> streamFactory)
    {
        _priceCurveService = priceCurveService;
        _streamFactory = streamFactory;
    }

    public IObservable<List<ILivePriceStreamService>> RefreshPriceStreams(IList<PriceCurveDetails> priceCurves, bool refreshAllPrices)
    {
        // With refreshAllPrices every stream is dropped here and then recreated below.
        var dropped = refreshAllPrices
            ? _streams.ToList()
            : _streams.Where(s => priceCurves.All(c => c.LinkedCurve != s.GetDetails().LinkedCurve)).ToList();
        Remove(dropped);

        var added = priceCurves
            .Where(c => _streams.All(s => s.GetDetails().LinkedCurve != c.LinkedCurve))
            .Select(CreateStream)
            .ToList();
        _streams.AddRange(added);
        if (added.Count > 0)
        {
            _priceCurveService.SubscribeToPriceCurves(added.Select(s => s.GetDetails().LinkedCurve));
        }

        var streams = _streams.ToList();
        // PriceCurve replays its latest value, so a kept stream that has already priced counts at
        // once, and the initial null is skipped. With no streams, LastOrDefaultAsync emits at
        // once.
        var firstPrices = streams
            .Select(s => s.PriceCurve.FirstAsync(curve => curve != null).Select(_ => 0))
            .Merge()
            .LastOrDefaultAsync();
        // Amb passes on whichever emits first. For example, a new stream that prices at 2 s gives
        // the list at 2 s, and one that never prices gives it at 5 s.
        return firstPrices
            .Amb(Observable.Timer(FirstPricesTimeout, Scheduler.Default).Select(_ => 0))
            .Select(_ => streams);
    }

    private ILivePriceStreamService CreateStream(PriceCurveDetails details)
    {
        var stream = _streamFactory.Create();
        stream.SetDetails(details);
        return stream;
    }

    private void Remove(List<ILivePriceStreamService> streams)
    {
        if (streams.Count == 0) return;

        streams.ForEach(s =>
        {
            s.Dispose();
            _streams.Remove(s);
        });
        _priceCurveService.UnsubscribeFromPriceCurves(streams.Select(s => s.GetDetails().LinkedCurve));
    }

    public void Dispose()
    {
        Remove(_streams.ToList());
    }
}

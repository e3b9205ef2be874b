/*
 * Rebuilds a price grid's rows and band layout after its price streams are refreshed, and delivers
 * the result as one PriceGridRefreshArgs through a cold observable. Subscribing splits the user
 * markets into live and manual curve details. It refreshes manual streams immediately and live
 * streams through a subscription held in a SerialDisposable. When the live streams arrive, the
 * grid builder generates row envelopes and the band info builder computes band headers for the
 * grid's page. A curve lookup is built from the kept rows, and both allocation services assign
 * prices to bands through that lookup. The args then bundle the streams, band infos, every row
 * envelope and the lookup, and the observable completes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;

using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.PriceGrid.Model;
using Jalrenor.Gui.Common.PriceGrid.Services.PriceStream.LivePrice;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.Common;
using Jalrenor.Gui.PriceGrid.Services.PriceStream.Manual;
using Jalrenor.Gui.PriceGrid.ViewModels;
using Jalrenor.ServiceContracts;

using Microsoft.Extensions.DependencyInjection;

namespace Jalrenor.Gui.PriceGrid.Services.GridBuilder;

/// <inheritdoc />
/// <summary>
///   PriceGridRefreshService
/// </summary>
internal sealed class PriceGridRefreshService : IPriceGridRefreshService
{
    private readonly ILogger                      _log;
    /// <summary>
    /// Set by Dispose, so repeated calls and the finalizer after an explicit dispose do nothing.
    /// </summary>
    private          bool                         _disposed;
    /// <summary>
    /// Holds only the latest live-stream subscription. A new refresh replaces the previous one and
    /// disposes it, even if it has not yet delivered.
    /// </summary>
    private readonly SerialDisposable             _priceStreamsReadyDisposable = new();

    /// <summary>
    ///   ctor
    /// </summary>
    /// <param name="loggerFactory"></param>
    public PriceGridRefreshService(ILoggerFactory loggerFactory)
    {
        _log = loggerFactory.Create(GetType().Name);
    }

    /// <inheritdoc />
    [ExcludeFromCodeCoverage]
    ~PriceGridRefreshService()
    {
        // Do not change this code. Put clean-up code in 'Dispose(bool disposing)' method
        Dispose(false);
    }

    /// <summary>
    /// All six injected services are nullable but dereferenced with ! during a refresh.
    /// PerformanceLogger is used as soon as the observable is subscribed, and the others are used
    /// in the stream callback, so all must be set before subscribing.
    /// </summary>
    [Inject]
    public IPriceGridBuilderService? PriceGridBuilder { get; set; }

    [Inject]
    public IBandInfoBuilder? BandInfoBuilder { get; set; }

    [Inject]
    public IPriceCurveLookupService? PriceCurveLookupService { get; set; }

    [Inject]
    public ILiveCurveBandAllocationService? LiveCurveBandAllocationService { get; set; }

    [Inject]
    public IManualCurveBandAllocationService? ManualCurveBandAllocationService { get; set; }

    [Inject]
    public IPerformanceLogger? PerformanceLogger { get; set; }

    /// <inheritdoc />
    public IObservable<PriceGridRefreshArgs> RefreshPriceGrid(
        ILivePriceStreamSubscriptionService   livePriceStreamSubscriptionService,
        IManualPriceStreamSubscriptionService manualPriceStreamSubscriptionService,
        IList<UserMarket>                     userMarkets,
        PriceGridViewModel                    priceGrid,
        IList<TenorPriceRowViewModel>         priceGridRows,
        bool                                  refreshAllPrices)
    {
        // Nothing runs until subscription, and each subscriber triggers a full refresh. The
        // returned Disposable.Empty means unsubscribing leaves the live-stream subscription
        // running in _priceStreamsReadyDisposable.
        return Observable.Create<PriceGridRefreshArgs>(obs =>
        {
            try
            {
                RefreshPriceStreams(livePriceStreamSubscriptionService, manualPriceStreamSubscriptionService, userMarkets, refreshAllPrices, priceGrid, priceGridRows, obs);
            }
            catch (Exception ex)
            {
                // This only catches failures during setup, such as a throwing manual refresh or a
                // missing PerformanceLogger. Stream failures go through OnPriceStreamsReadyError.
                obs.OnError(ex);
            }

            return Disposable.Empty;
        });
    }

    private void RefreshPriceStreams(
        ILivePriceStreamSubscriptionService   livePriceStreamSubscriptionService,
        IManualPriceStreamSubscriptionService manualPriceStreamSubscriptionService,
        IList<UserMarket>                     filter,
        bool                                  refreshAllPrices,
        PriceGridViewModel                    priceGrid,
        IList<TenorPriceRowViewModel>         priceGridRows,
        IObserver<PriceGridRefreshArgs>       observer)
    {
        // The START and END markers bracket only the setup. The live streams may arrive after END
        // is logged, and the grid itself is generated in OnPriceStreamsReady.
        PerformanceLogger!.Log(_log, GetType().Name, "BuildPriceGrid [START]");
        _log.Info($"Building Price Grid . Refresh All Prices [{refreshAllPrices}]");

        // Markets are partitioned by IsManual. For example, five markets with two manual give
        // three live and two manual curve details.
        var livePriceCurveDetails   = filter.Where(i => !i.IsManual).Select(i => i.PriceCurveDetails()).ToList();
        var manualPriceCurveDetails = filter.Where(i => i.IsManual).Select(i => i.PriceCurveDetails()).ToList();

        // Manual streams are refreshed synchronously and captured by the callback, so they are
        // ready whenever the live streams arrive.
        var manualPriceStreams      = manualPriceStreamSubscriptionService.RefreshManualStreams(manualPriceCurveDetails);

        PerformanceLogger.Log(_log, GetType().Name, "BuildPriceGrid - Subscribe PriceStreamsReady");

        // There is no ObserveOn here, so OnPriceStreamsReady runs on whatever thread the live
        // refresh emits on. refreshAllPrices is passed through unchanged.
        _priceStreamsReadyDisposable.Disposable = livePriceStreamSubscriptionService.RefreshPriceStreams(livePriceCurveDetails, refreshAllPrices)
                                                                                    .SubscribeWithEx(livePriceStreams =>
                                                                                                     {
                                                                                                         OnPriceStreamsReady(priceGrid, priceGridRows, livePriceStreams, manualPriceStreams, filter, observer);
                                                                                                     }, ex =>
                                                                                                     {
                                                                                                         OnPriceStreamsReadyError(ex, observer);
                                                                                                     });

        PerformanceLogger.Log(_log, GetType().Name, "BuildPriceGrid [END]");
    }

    /// <summary>
    /// The order of steps matters here. The curve lookup is built from the generated rows before
    /// either allocation service uses it, and the args are emitted only after both allocations
    /// finish.
    /// </summary>
    private void OnPriceStreamsReady(
        PriceGridViewModel                 priceGrid,
        IList<TenorPriceRowViewModel>      priceGridRows,
        List<ILivePriceStreamService>      livePriceStreams,
        List<IManualPriceStreamService>    manualPriceStreams,
        IList<UserMarket>                  filter,
        IObserver<PriceGridRefreshArgs>    observer)
    {
        _log.Info("Price Streams Ready");
        PerformanceLogger!.Log(_log, GetType().Name, "Generating Price Grid...");

        // These are the LinkedCurve of each market, in filter order, and they go to the row
        // builder together with both stream lists.
        var linkedCurves             = filter.Select(c => c.LinkedCurve).ToList();

        var tenorPriceRowEnvelopes   = PriceGridBuilder!.GenerateTenorPriceRows(priceGridRows, livePriceStreams, manualPriceStreams, linkedCurves);
        // Band headers are computed for the grid model's current page number from the same market
        // filter that selected the streams.
        var bandHeaderInfoResult     = BandInfoBuilder!.GetBandHeaderInfos(priceGrid.Model().PageNumber, filter, priceGrid);

        // Only rows marked Add or Retain feed the curve lookup and band allocation. Rows with any
        // other status are left out there, but tenorPriceRowEnvelopes in the args still carries
        // every row.
        var tenorPriceRows           = tenorPriceRowEnvelopes.Where(env => env.RefreshStatus.In(RowRefreshStatus.Add, RowRefreshStatus.Retain))
                                                .Select(env => env.TenorPriceRow)
                                                .ToList();

        // The same lookup instance goes to both allocation services and into the args.
        var curveLookup              = PriceCurveLookupService!.CreateLookup(tenorPriceRows);

        PerformanceLogger.Log(_log, GetType().Name, "Allocating Prices to Bands with Price Snapshot...");

        // Live bands are paired with live streams and manual bands with manual streams, each using
        // its own header info list from the one band result.
        LiveCurveBandAllocationService!.AllocatePrices(bandHeaderInfoResult.LivePriceHeaderBandInfos, livePriceStreams, curveLookup);
        ManualCurveBandAllocationService!.AllocateCurves(bandHeaderInfoResult.ManualPriceHeaderBandInfos, manualPriceStreams, curveLookup);

        PerformanceLogger.Log(_log, GetType().Name, "Publishing PriceGridInitialized");

        // The args carry every row envelope with its refresh status, including those left out of
        // the lookup and the allocation.
        var args = new PriceGridRefreshArgs(livePriceStreams,
                                            manualPriceStreams,
                                            bandHeaderInfoResult.BandHeaderInfos,
                                            bandHeaderInfoResult.LivePriceHeaderBandInfos,
                                            bandHeaderInfoResult.ManualPriceHeaderBandInfos,
                                            tenorPriceRowEnvelopes,
                                            curveLookup);

        PerformanceLogger.Log(_log, GetType().Name, "OnPriceStreamsReady [END]");

        // A successful refresh emits exactly one args value and then completes.
        observer.OnNext(args);
        observer.OnCompleted();
    }

    private void OnPriceStreamsReadyError(Exception ex, IObserver<PriceGridRefreshArgs> observer)
    {
        // The exception is logged with its message and stack trace, then forwarded so the
        // subscriber receives the error.
        _log.Error("Failed to generate Price Grid :  " + ex.Message + "\n" + ex.StackTrace);
        observer.OnError(ex);
    }

    /// <inheritdoc/>
    public void Dispose()
    {
        // Do not change this code. Put clean-up code in 'Dispose(bool disposing)' method
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    /// <summary>
    /// The finalizer path, Dispose(false), only marks the instance as disposed. The live-stream
    /// subscription is released only by an explicit Dispose.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            // Disposing the SerialDisposable also disposes any subscription assigned later, so a
            // refresh started after Dispose is cancelled at once.
            _priceStreamsReadyDisposable.Dispose();
        }

        _disposed = true;
    }
}

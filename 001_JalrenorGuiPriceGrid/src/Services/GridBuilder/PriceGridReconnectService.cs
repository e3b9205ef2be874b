/*
 * Re-subscribes a price grid's live and manual price streams and re-runs band allocation against a
 * curve lookup the caller already holds. The work runs through a cold observable. Subscribing
 * splits the user markets into live and manual curve details, refreshes manual streams at once and
 * live streams asynchronously. When the live streams arrive on the task pool, both kinds of prices
 * are allocated to their bands, and then a single Unit is emitted and the observable completes.
 * Only the latest live-stream subscription is held, and disposing the service releases it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;

using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.PriceGrid.Model;
using Jalrenor.Gui.Common.PriceGrid.Services.PriceStream.LivePrice;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.Services.PriceStream.Manual;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using Jalrenor.ServiceContracts;

using Microsoft.Extensions.DependencyInjection;

namespace Jalrenor.Gui.PriceGrid.Services.GridBuilder;

/// <inheritdoc />
/// <summary>
///   PriceGridReconnectService
/// </summary>
internal sealed class PriceGridReconnectService : IPriceGridReconnectService
{
    private readonly ISchedulerProvider           _schedulerProvider;
    private readonly ILogger                      _log;
    /// <summary>
    /// Set by Dispose, so a second call, or the finalizer after an explicit dispose, does nothing.
    /// </summary>
    private          bool                         _disposed;
    /// <summary>
    /// Holds the pending live-stream subscription. Assigning a new one disposes the previous one,
    /// so calling reconnect again drops a reconnect that has not finished yet.
    /// </summary>
    private readonly SerialDisposable             _priceStreamsReadyDisposable = new();

    /// <summary>
    ///   ctor
    /// </summary>
    /// <param name="schedulerProvider"></param>
    /// <param name="loggerFactory"></param>
    public PriceGridReconnectService(ISchedulerProvider schedulerProvider, ILoggerFactory loggerFactory)
    {
        _schedulerProvider = schedulerProvider;
        _log               = loggerFactory.Create(GetType().Name);
    }

    /// <inheritdoc />
    [ExcludeFromCodeCoverage]
    ~PriceGridReconnectService()
    {
        // Do not change this code. Put clean-up code in 'Dispose(bool disposing)' method
        Dispose(false);
    }

    /// <summary>
    /// Both allocation services are property-injected and nullable, but the stream callback
    /// dereferences them with !, so they must be set before the live streams emit.
    /// </summary>
    [Inject]
    public ILiveCurveBandAllocationService? LiveCurveBandAllocationService { get; set; }

    [Inject]
    public IManualCurveBandAllocationService? ManualCurveBandAllocationService { get; set; }

    /// <inheritdoc />
    public IObservable<Unit> ReconnectPriceGrid(
        ILivePriceStreamSubscriptionService            livePriceStreamSubscriptionService,
        IManualPriceStreamSubscriptionService          manualPriceStreamSubscriptionService,
        IList<UserMarket>                              userMarkets,
        IList<LivePriceHeaderBandInfo>                 livePriceBands,
        IList<ManualPriceHeaderBandInfo>               manualPriceBands,
        Dictionary<LinkedCurve, List<PriceCellViewModel>> curveLookup)
    {
        // The work starts on each subscription, not when this method is called. Unsubscribing
        // returns Disposable.Empty, so it does not cancel the live-stream subscription, which
        // lives in _priceStreamsReadyDisposable.
        return Observable.Create<Unit>(obs =>
        {
            try
            {
                ReconnectPriceStreams(livePriceStreamSubscriptionService, manualPriceStreamSubscriptionService, userMarkets, livePriceBands, manualPriceBands, curveLookup, obs);
            }
            catch (Exception ex)
            {
                // This only catches failures while the streams are being set up, such as a
                // throwing manual refresh. Failures from the live stream arrive through the error
                // callback.
                obs.OnError(ex);
            }

            return Disposable.Empty;
        });
    }

    private void ReconnectPriceStreams(
        ILivePriceStreamSubscriptionService            livePriceStreamSubscriptionService,
        IManualPriceStreamSubscriptionService          manualPriceStreamSubscriptionService,
        IList<UserMarket>                              userMarkets,
        IList<LivePriceHeaderBandInfo>                 livePriceBands,
        IList<ManualPriceHeaderBandInfo>               manualPriceBands,
        Dictionary<LinkedCurve, List<PriceCellViewModel>> curveLookup,
        IObserver<Unit>                                observer)
    {
        // Each market goes into exactly one list, chosen by IsManual. For example, three markets
        // with one manual give two live and one manual curve details.
        var livePriceCurveDetails   = userMarkets.Where(i => !i.IsManual).Select(i => i.PriceCurveDetails()).ToList();
        var manualPriceCurveDetails = userMarkets.Where(i => i.IsManual).Select(i => i.PriceCurveDetails()).ToList();

        // Manual streams are refreshed synchronously and captured by the callback below, so they
        // exist before any live result arrives.
        var manualPriceStreams      = manualPriceStreamSubscriptionService.RefreshManualStreams(manualPriceCurveDetails);

        // True is passed where PriceGridRefreshService passes its refreshAllPrices flag. ObserveOn
        // moves the allocation onto the scheduler provider's TaskPool, away from the thread that
        // delivers the live streams.
        _priceStreamsReadyDisposable.Disposable = livePriceStreamSubscriptionService
                                                 .RefreshPriceStreams(livePriceCurveDetails, true)
                                                 .ObserveOn(_schedulerProvider.TaskPool)
                                                 .SubscribeWithEx(livePriceStreams =>
                                                                  {
                                                                      _log.Info("Price Streams Reconnected");

                                                                      LiveCurveBandAllocationService!.AllocatePrices(livePriceBands, livePriceStreams, curveLookup);
                                                                      ManualCurveBandAllocationService!.AllocateCurves(manualPriceBands, manualPriceStreams, curveLookup);

                                                                      // A successful reconnect emits exactly one Unit and
                                                                      // then completes, and only after both allocations
                                                                      // have run.
                                                                      observer.OnNext(Unit.Default);
                                                                      observer.OnCompleted();
                                                                  }, ex =>
                                                                  {
                                                                      OnPriceStreamsReconnectError(ex, observer);
                                                                  });
    }

    private void OnPriceStreamsReconnectError(Exception ex, IObserver<Unit> observer)
    {
        // The exception is logged with its stack trace and forwarded, so the subscriber still sees
        // the error.
        _log.Error("Failed to reconnect Price Grid :  " + ex.Message + "\n" + ex.StackTrace);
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
    /// The finalizer path, Dispose(false), only marks the instance as disposed. The
    /// SerialDisposable is released only by an explicit Dispose.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            // Disposing a SerialDisposable also disposes anything assigned to it later, so a
            // reconnect started after Dispose has its live subscription cancelled at once.
            _priceStreamsReadyDisposable.Dispose();
        }

        _disposed = true;
    }
}

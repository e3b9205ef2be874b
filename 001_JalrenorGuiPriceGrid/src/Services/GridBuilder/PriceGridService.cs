/*
 * Coordinates refreshing, reconnecting and extending the price grid so that only one of them runs
 * at a time, using the injected IPriceGridSemaphore as the lock. Refresh and reconnect are cold
 * observables: on subscription the work is scheduled on the task pool, the semaphore is awaited
 * there with the caller's timeout, and the refresh or reconnect service does the work. Results are
 * then observed on the dispatcher, where band updates are switched back on. Extension runs
 * synchronously on the caller's thread and gives up at once if the semaphore is busy. Reconnect
 * and extension set SubscribeUpdates to false on the live and manual band headers before changing
 * the grid, and every path sets it back to true after success.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.PriceGrid.Services.PriceStream.LivePrice;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.Markets.Common.Services.DataSource;
using Jalrenor.Gui.PriceGrid.Common;
using Jalrenor.Gui.PriceGrid.Services.PriceStream.Manual;
using Jalrenor.Gui.PriceGrid.ViewModels;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using Jalrenor.ServiceContracts;
using Microsoft.Extensions.DependencyInjection;
using Jalrenor.Gui.PriceGrid.Services.GridUpdate;

namespace Jalrenor.Gui.PriceGrid.Services.GridBuilder
{
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Reviewed.")]
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "Reviewed.")]
    internal sealed class PriceGridService : IPriceGridService, IDisposable
    {
        private readonly IPriceGridRefreshService _priceGridRefreshService;
        private readonly IPriceGridReconnectService _priceGridReconnectService;
        private readonly ILivePriceStreamSubscriptionService _livePriceStreamSubscriptionService;
        private readonly IManualPriceStreamSubscriptionService _manualPriceStreamSubscriptionService;
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly ILogger _log;

        public PriceGridService(IPriceGridRefreshService priceGridRefreshService,
            IPriceGridReconnectService priceGridReconnectService,
            ILivePriceStreamSubscriptionService livePriceStreamSubscriptionService,
            IManualPriceStreamSubscriptionService manualPriceStreamSubscriptionService,
            ISchedulerProvider schedulerProvider,
            ILoggerFactory loggerFactory)
        {
            _log = loggerFactory.Create(GetType().Name);
            _priceGridRefreshService = priceGridRefreshService;
            _priceGridReconnectService = priceGridReconnectService;
            _livePriceStreamSubscriptionService = livePriceStreamSubscriptionService;
            _manualPriceStreamSubscriptionService = manualPriceStreamSubscriptionService;
            _schedulerProvider = schedulerProvider;
        }

        /// <summary>
        /// These services are set by property injection after construction. The methods below use
        /// them without null checks, so they must be assigned before any public method is called.
        /// </summary>
        [Inject]
        public IPriceCurveLookupService PriceCurveLookupService { get; set; }

        [Inject]
        public IPriceGridExtensionService PriceGridExtensionService { get; set; }

        [Inject]
        public ITreeNodeExpansionService TreeNodeExpansionService { get; set; }

        [Inject]
        public IPriceGridSemaphore Semaphore { get; set; }

        [Inject]
        public IPerformanceLogger PerformanceLogger { get; set; }

        /// <summary>
        /// Nothing runs until subscription. Each refresh result is turned into
        /// PriceGridInitializedArgs on the dispatcher, which also re-enables band updates.
        /// Disposing the returned subscription disposes the inner one, which ends the refresh and
        /// releases the semaphore.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed.")]
        public IObservable<PriceGridInitializedArgs> SchedulePriceGridRefresh(IList<UserMarket> userMarkets,
            PriceGridViewModel priceGrid, IList<TenorPriceRowViewModel> priceGridRows, bool refreshAllPrices, TimeSpan timeout)
        {
            return Observable.Create<PriceGridInitializedArgs>(obs =>
            {
                var disposable = ScheduleRefresh(userMarkets, priceGrid, priceGridRows, refreshAllPrices, timeout)
                    .ObserveOn(_schedulerProvider.Dispatcher)
                    .SubscribeWithEx(args =>
                    {
                        var next = OnPriceGridRefreshed(args.BandHeaderInfos, args.LivePriceHeaderBandInfos, args.ManualPriceHeaderBandInfos,
                            args.LivePriceStreams, args.TenorPriceRowEnvelopes, args.CurveLookup);
                        obs.OnNext(next);
                    }, ex =>
                    {
                        _log.Error($"Error Refreshing Price Grid: {ex.Message}");
                        obs.OnError(ex);
                    }, obs.OnCompleted);
                return () =>
                {
                    disposable.Dispose();
                };
            });
        }

        /// <summary>
        /// Band updates are switched off synchronously at subscription time, before the semaphore
        /// is awaited. The bands then stay silent while the reconnect waits and runs. Each
        /// reconnect notification switches them back on and emits Unit.
        /// </summary>
        public IObservable<Unit> ScheduleReconnectPriceGrid(IList<UserMarket> userMarkets, IList<LivePriceHeaderBandInfo> livePriceBands,
            IList<ManualPriceHeaderBandInfo> manualPriceBands, Dictionary<LinkedCurve, List<PriceCellViewModel>> curveLookup, TimeSpan timeout)
        {
            return Observable.Create<Unit>(obs =>
            {
                UnsubscribeBandUpdates(livePriceBands, manualPriceBands);

                var observable = ScheduleReconnect(userMarkets, livePriceBands, manualPriceBands, curveLookup, timeout);
                var disposable = observable.ObserveOn(_schedulerProvider.Dispatcher)
                    .SubscribeWithEx(_ =>
                    {
                        OnPriceGridReconnected(livePriceBands, manualPriceBands);
                        obs.OnNext(Unit.Default);
                    }, ex =>
                    {
                        _log.Error($"Error Refreshing Price Grid: {ex.Message}");
                        obs.OnError(ex);
                    }, obs.OnCompleted);
                return () =>
                {
                    disposable.Dispose();
                };
            });
        }

        /// <summary>
        /// Waiting with TimeSpan.Zero makes ObtainSemaphore throw at once if a refresh or reconnect
        /// holds the lock. That exception is logged by the catch below and is not rethrown. The
        /// taken flag is still false then, so Release is only called after a successful Wait.
        /// </summary>
        public void ExtendPriceGrid(PriceGridViewModel priceGrid,
            IList<LivePriceHeaderBandInfo> livePriceBands, IList<ManualPriceHeaderBandInfo> manualPriceBands,
            ITenorPriceRowDataSource dataSource)
        {
            var taken = false;
            try
            {
                ObtainSemaphore(TimeSpan.Zero);
                taken = true;
                _log.Info("Semaphore obtained");
                UnsubscribeBandUpdates(livePriceBands, manualPriceBands);

                var nextTenorPriceRows = PriceGridExtensionService.ExtendPriceGrid(dataSource.Items().ToList());
                dataSource.AddItems(nextTenorPriceRows);

                // lastRow is null when the extension added no rows, and that null is passed to the
                // expansion service and assigned to SelectedRow.
                var lastRow = nextTenorPriceRows.LastOrDefault();
                priceGrid.NodeExpansionKeys = TreeNodeExpansionService.GetNodeExpansionKeys(dataSource.Items().ToList(), lastRow);
                priceGrid.SelectedRow = lastRow;

                // The lookup is built from the full item list after AddItems, so the cells of the
                // new rows are included before the bands are pointed at it.
                var lookup = PriceCurveLookupService.CreateLookup(dataSource.Items().ToList());

                SetPriceCellsOnBands(livePriceBands, manualPriceBands, lookup);

                priceGrid.Model().PriceCurveLookup = lookup;

                SubscribeBandUpdates(livePriceBands, manualPriceBands);
            }
            catch (Exception ex)
            {
                _log.Error($"Error extending Price Grid : {ex.Message}");
            }
            finally
            {
                if (taken) Semaphore.Release();
            }
        }

        /// <summary>
        /// taken is a three-state handshake between the scheduled action and the disposer: 0 means
        /// not yet acquired, 1 means held by this subscription, 2 means disposed. Example: if the
        /// disposer runs while the action is still waiting, it swaps in 2, reads 0 and releases
        /// nothing. When the action later gets the semaphore, its exchange reads 2, so it releases
        /// and returns. If the action wins, the disposer reads 1 and releases. Either way there is
        /// exactly one Release per successful Wait, and none after a timeout.
        /// </summary>
        private IObservable<PriceGridRefreshArgs> ScheduleRefresh(IList<UserMarket> userMarkets, PriceGridViewModel priceGrid,
            IList<TenorPriceRowViewModel> priceGridRows, bool refreshAllPrices, TimeSpan timeout)
        {
            return Observable.Create<PriceGridRefreshArgs>(obs =>
            {
                var taken = 0;
                // SingleAssignmentDisposable lets the disposer cancel a refresh subscription that
                // is assigned after disposal starts. Rx disposes such a late assignment
                // immediately.
                var inner = new SingleAssignmentDisposable();
                // Scheduling on the task pool keeps the semaphore wait, which can block for up to
                // the timeout, off the dispatcher. The returned handle cancels the action if it
                // has not started yet.
                var disposable = Scheduler.Schedule(_schedulerProvider.TaskPool, () =>
                {
                    try
                    {
                        ObtainSemaphore(timeout);
                        if (Interlocked.Exchange(ref taken, 1) == 2) { ReleaseSemaphore(); return; }
                        inner.Disposable = _priceGridRefreshService.RefreshPriceGrid(_livePriceStreamSubscriptionService, _manualPriceStreamSubscriptionService, userMarkets, priceGrid, priceGridRows, refreshAllPrices)
                            .SubscribeWithEx(obs.OnNext, ex =>
                            {
                                _log.Error($"Error Refreshing Price Grid: {ex.Message}");
                                obs.OnError(ex);
                            }, obs.OnCompleted);
                    }
                    catch (Exception ex)
                    {
                        _log.Error($"Exception Refreshing Price Grid: {ex.Message}");
                        obs.OnError(ex);
                    }
                });

                // Rx runs this disposer once the sequence completes or errors, or when the
                // subscriber unsubscribes. The semaphore is held until then, not only while
                // RefreshPriceGrid is running, and the refresh is stopped before it is released.
                return () =>
                {
                    inner.Dispose();
                    if (Interlocked.Exchange(ref taken, 2) == 1) ReleaseSemaphore();
                    disposable.Dispose();
                };
            });
        }

        private PriceGridInitializedArgs OnPriceGridRefreshed(IList<IBandHeaderInfo> bandHeaderInfos,
            IList<LivePriceHeaderBandInfo> livePriceHeaderBandInfos, IList<ManualPriceHeaderBandInfo> manualPriceHeaderBandInfos,
            List<ILivePriceStreamService> livePriceStreams, List<TenorPriceRowEnvelope> tenorPriceRowEnvelopes,
            Dictionary<LinkedCurve, List<PriceCellViewModel>> curveLookup)
        {
            SubscribeBandUpdates(livePriceHeaderBandInfos, manualPriceHeaderBandInfos);
            // Any live stream with a null PriceCurveSnapshot flags a live price error; an empty
            // stream list gives false.
            var hasLivePriceError = livePriceStreams.Exists(ps => ps.PriceCurveSnapshot == null);
            var pgia = new PriceGridInitializedArgs(tenorPriceRowEnvelopes, bandHeaderInfos, curveLookup, hasLivePriceError);
            PerformanceLogger.Log(_log, GetType().Name, "OnPriceGridRefreshed COMPLETED");
            return pgia;
        }

        /// <summary>
        /// Follows the same scheduling and three-state semaphore handshake as ScheduleRefresh, with
        /// each reconnect notification reduced to Unit.
        /// </summary>
        private IObservable<Unit> ScheduleReconnect(IList<UserMarket> userMarkets, IList<LivePriceHeaderBandInfo> livePriceBands,
            IList<ManualPriceHeaderBandInfo> manualPriceBands, Dictionary<LinkedCurve, List<PriceCellViewModel>> curveLookup, TimeSpan timeout)
        {
            return Observable.Create<Unit>(obs =>
            {
                var taken = 0;
                var inner = new SingleAssignmentDisposable();
                var disposable = Scheduler.Schedule(_schedulerProvider.TaskPool, () =>
                {
                    try
                    {
                        ObtainSemaphore(timeout);
                        if (Interlocked.Exchange(ref taken, 1) == 2) { ReleaseSemaphore(); return; }
                        inner.Disposable = _priceGridReconnectService.ReconnectPriceGrid(_livePriceStreamSubscriptionService, _manualPriceStreamSubscriptionService,
                            userMarkets, livePriceBands, manualPriceBands, curveLookup)
                            .SubscribeWithEx(_ => { obs.OnNext(Unit.Default); },
                                ex =>
                                {
                                    _log.Error($"Error Refreshing Price Grid: {ex.Message}");
                                    obs.OnError(ex);
                                }, obs.OnCompleted);
                    }
                    catch (Exception ex)
                    {
                        _log.Error($"Exception Refreshing Price Grid: {ex.Message}");
                        obs.OnError(ex);
                    }
                });

                return () =>
                {
                    inner.Dispose();
                    if (Interlocked.Exchange(ref taken, 2) == 1) ReleaseSemaphore();
                    disposable.Dispose();
                };
            });
        }

        /// <summary>
        /// Runs on the dispatcher for each reconnect notification, undoing the unsubscribe done
        /// when ScheduleReconnectPriceGrid was subscribed.
        /// </summary>
        private void OnPriceGridReconnected(IList<LivePriceHeaderBandInfo> livePriceBands,
            IList<ManualPriceHeaderBandInfo> manualPriceBands)
        {
            PerformanceLogger.Log(_log, GetType().Name, "SubscribeBandUpdates...");
            SubscribeBandUpdates(livePriceBands, manualPriceBands);
        }

        /// <summary>
        /// A failed wait becomes an InvalidOperationException. The observable paths pass it to
        /// OnError, and ExtendPriceGrid logs it. On that path the semaphore is not held, so nothing
        /// releases it.
        /// </summary>
        private void ObtainSemaphore(TimeSpan timeout)
        {
            _log.Info("Waiting for Semaphore");
            if (!Semaphore.Wait(timeout))
            {
                _log.Info("Unable to Obtain Semaphore");
                throw new InvalidOperationException("Timeout Exception");
            }
            _log.Info("Semaphore obtained");
        }

        private void ReleaseSemaphore()
        {
            Semaphore.Release();
            _log.Info("Released Semaphore");
        }

        /// <summary>
        /// Unlike UnsubscribeBandUpdates, this does not check for null lists; a null argument
        /// throws here.
        /// </summary>
        private void SubscribeBandUpdates(IList<LivePriceHeaderBandInfo> livePriceBands, IList<ManualPriceHeaderBandInfo> manualPriceBands)
        {
            PerformanceLogger.Log(_log, GetType().Name, "Setting LivePriceBands SubscribeUpdates = true...");
            foreach (var lpb in livePriceBands)
                lpb.SubscribeUpdates = true;
            foreach (var mpb in manualPriceBands)
                mpb.SubscribeUpdates = true;
            PerformanceLogger.Log(_log, GetType().Name, "Completed LivePriceBands SubscribeUpdates = true ");
        }
        
        /// <summary>
        /// Null lists are tolerated here, since reconnect and extension may be called before any
        /// bands exist.
        /// </summary>
        private static void UnsubscribeBandUpdates(IList<LivePriceHeaderBandInfo> livePriceBands, IList<ManualPriceHeaderBandInfo> manualPriceBands)
        {
            if (livePriceBands != null)
                foreach (var lpb in livePriceBands)
                    lpb.SubscribeUpdates = false;
            if (manualPriceBands != null)
                foreach (var mpb in manualPriceBands)
                    mpb.SubscribeUpdates = false;
        }

        /// <summary>
        /// The lookup indexer throws KeyNotFoundException for any band whose linked curve has no
        /// entry. In ExtendPriceGrid that exception is caught and logged.
        /// </summary>
        private static void SetPriceCellsOnBands(IList<LivePriceHeaderBandInfo> livePriceBands, IList<ManualPriceHeaderBandInfo> manualPriceBands,
            IReadOnlyDictionary<LinkedCurve, List<PriceCellViewModel>> lookup)
        {
            foreach (var lpb in livePriceBands)
                lpb.Details().SetPriceCells(lookup[lpb.Details().LinkedCurve]);
            foreach (var mpb in manualPriceBands)
                mpb.Details().SetPriceCells(lookup[mpb.Details().LinkedCurve]);
        }

        private bool _disposed;
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Reviewed.")]
        [ExcludeFromCodeCoverage]
        ~PriceGridService()
        {
            Dispose(false);
        }

        /// <summary>
        /// Disposes the injected semaphore and the four constructor-supplied services. The
        /// property-injected lookup, extension, expansion and performance services are left alone.
        /// Finalization passes false and touches none of them.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // free managed objects
                Semaphore.Dispose();
                _priceGridReconnectService.Dispose();
                _priceGridRefreshService.Dispose();
                _livePriceStreamSubscriptionService.Dispose();
                _manualPriceStreamSubscriptionService.Dispose();
            }

            _disposed = true;
        }
    }
}

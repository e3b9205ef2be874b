/*
 * Coordinates a full grid rebuild for a set of FX curve definitions. BuildFxPriceGrid subscribes
 * to the stream subscription service's readiness signal and then asks it to refresh the streams
 * for the definition ids. When non-null streams arrive, OnFxStreamsReady builds column infos and
 * rows, reattaches curve monitors to the new cells and publishes the result through
 * FxGridInitialized. A semaphore serialises concurrent BuildFxPriceGrid calls, and a serial
 * disposable keeps only the latest readiness subscription alive.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Fx.PriceGrid.Common;
using Jalrenor.Gui.Fx.PriceGrid.Services.GridUpdate;
using Jalrenor.Gui.Fx.PriceGrid.Services.PriceStream;
using Jalrenor.Gui.Fx.PriceGrid.ViewModels;
using Jalrenor.ServiceContracts;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;

namespace Jalrenor.Gui.Fx.PriceGrid.Services.GridBuilder;

internal sealed class FxGridRefreshService : IFxGridRefreshService
{
    /// <summary>
    /// Assigning a new subscription disposes the previous one, so stale readiness signals from an
    /// earlier rebuild stop reaching OnFxStreamsReady.
    /// </summary>
    private readonly SerialDisposable _fxStreamsReadyDisposable = new();
    private readonly ILogger _log;
    /// <summary>
    /// Initial count one makes the semaphore a mutex around the subscribe-and-refresh step.
    /// </summary>
    private readonly SemaphoreSlim _semaphoreSlim = new(1);
    /// <summary>
    /// Emits on whichever thread delivers the readiness signal; subscribers such as the controller
    /// move to the dispatcher themselves.
    /// </summary>
    private readonly Subject<FxPriceGridArgs> _fxPriceGridInitialized = new();
    private readonly IFxColumnInfoBuilder _columnInfoBuilder;
    private readonly IFxPriceGridBuilderService _fxPriceGridBuilderService;
    private readonly IFxPriceGridUpdateService _fxPriceGridUpdateService;
    private readonly IFxStreamsSubscriptionService _fxStreamsSubscriptionService;
    private readonly ISchedulerProvider _schedulerProvider;
    private bool _disposed;

    public FxGridRefreshService(
        IFxStreamsSubscriptionService fxStreamsSubscriptionService,
        IFxColumnInfoBuilder columnInfoBuilder,
        IFxPriceGridBuilderService fxPriceGridBuilderService,
        IFxPriceGridUpdateService fxPriceGridUpdateService,
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory)
    {
        _log = loggerFactory.Create(GetType().Name);
        _fxStreamsSubscriptionService = fxStreamsSubscriptionService;
        _columnInfoBuilder = columnInfoBuilder;
        _fxPriceGridBuilderService = fxPriceGridBuilderService;
        _fxPriceGridUpdateService = fxPriceGridUpdateService;
        _schedulerProvider = schedulerProvider;
    }

    [ExcludeFromCodeCoverage]
    ~FxGridRefreshService()
    {
        Dispose(false);
    }

    public void BuildFxPriceGrid(IList<FxCurveDefinition> fxCurveDefinitions, IDispatcherExecutionService dispatcherExecutionService)
    {
        try
        {
            _log.Info("Waiting for FX Price Semaphore.. ");
            // The lock covers only subscribing and requesting the refresh; OnFxStreamsReady can
            // run after it is released.
            _semaphoreSlim.Wait();
            _log.Info("FX Price Semaphore obtained");

            // The id order here fixes the order of price cells in every row.
            var ids = fxCurveDefinitions.Select(def => def.Id).ToList();

            // Subscribing before the refresh call lets a readiness signal caused by that refresh
            // reach this handler; each non-null signal rebuilds with the definitions captured here
            // until the next call replaces the subscription.
            _fxStreamsReadyDisposable.Disposable = _fxStreamsSubscriptionService.FxStreamsReady
                .Where(streams => streams != null)
                .Subscribe(streams => OnFxStreamsReady(fxCurveDefinitions, ids, streams, dispatcherExecutionService));

            _fxStreamsSubscriptionService.RefreshFxStreams(ids, _schedulerProvider.TaskPool);
        }
        catch (Exception ex)
        {
            _log.Error("Exception Building FX Price Grid: " + ex.Message + "\n" + ex.StackTrace);
            // The error is logged and rethrown, and the finally block still releases the
            // semaphore.
            throw;
        }
        finally
        {
            _semaphoreSlim.Release();
        }
    }

    /// <inheritdoc />
    public IObservable<FxPriceGridArgs> FxGridInitialized => _fxPriceGridInitialized.AsObservable();

    private void OnFxStreamsReady(
        IList<FxCurveDefinition> fxCurveDefinitions,
        List<int> ids,
        List<IFxStreamProvider> fxStreams,
        IDispatcherExecutionService dispatcherExecutionService)
    {
        _log.Info("FX Price Streams Ready");

        var columnInfos = _columnInfoBuilder.GetColumnInfos(fxCurveDefinitions);
        var priceGrid = _fxPriceGridBuilderService.GenerateFxPriceGrid(ids, fxStreams);
        var fxPriceGridArgs = new FxPriceGridArgs(columnInfos, priceGrid);

        // Monitors are attached before the grid is published, so price updates start flowing into
        // cells the controller is about to display.
        _fxPriceGridUpdateService.RefreshFxPriceCurveMonitors(fxStreams, priceGrid, dispatcherExecutionService);

        _fxPriceGridInitialized.OnNext(fxPriceGridArgs);
    }

    /// <inheritdoc />
    public void Dispose()
    {
        GC.SuppressFinalize(this); // deregisters this instance from the finalization list.
        Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        if (_disposed)
            return;

        if (disposing)
        {
            // Ends the current readiness subscription so no further grids are published.
            _fxStreamsReadyDisposable.Dispose();
        }

        _disposed = true;
    }
}

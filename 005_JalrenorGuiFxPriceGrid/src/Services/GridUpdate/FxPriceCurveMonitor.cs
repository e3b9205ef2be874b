/*
 * Keeps one group of price cells in step with one FX curve stream. Initialize subscribes to the
 * curve's point lists, skips nulls, moves each list to the task pool scheduler and passes it with
 * the cells to the cell update service. Disposing ends that subscription.
 */
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Fx.PriceGrid.Common;
using Jalrenor.Gui.Fx.PriceGrid.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Jalrenor.Gui.Fx.PriceGrid.Services.GridUpdate;

/// <summary>
/// Monitors individual FX curve updates and sync's with the associated price cell
/// </summary>
internal sealed class FxPriceCurveMonitor : IFxPriceCurveMonitor
{
    private readonly IFxPriceCellUpdateService _fxPriceCellUpdateService;
    private readonly ISchedulerProvider _schedulerProvider;
    private bool _disposed;
    /// <summary>
    /// Calling Initialize again replaces and disposes the earlier subscription.
    /// </summary>
    private readonly SerialDisposable _priceUpdates = new();

    public FxPriceCurveMonitor(IFxPriceCellUpdateService fxPriceCellUpdateService, ISchedulerProvider schedulerProvider)
    {
        _fxPriceCellUpdateService = fxPriceCellUpdateService;
        _schedulerProvider = schedulerProvider;
    }

    /// <summary>
    /// The finalizer path only marks the monitor disposed without touching the subscription.
    /// </summary>
    ~FxPriceCurveMonitor()
    {
        Dispose(false);
    }

    /// <inheritdoc />
    public void Initialize(IObservable<IReadOnlyList<FxCurvePoint>> fxPrices,
        List<FxPriceCellViewModel> priceCells, IDispatcherExecutionService dispatcherExecutionService)
    {
        // Updates run on the task pool, so the cell update service receives lists off the emitting
        // thread along with the dispatcher execution service.
        _priceUpdates.Disposable = fxPrices
            .Where(fx => fx != null)
            .ObserveOn(_schedulerProvider.TaskPool)
            .Subscribe(prices => { _fxPriceCellUpdateService.UpdateFxPriceCellsFromCurve(priceCells, prices, dispatcherExecutionService); });
    }

    /// <inheritdoc />
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this); // deregisters this instance from the finalization list.
    }

    private void Dispose(bool disposing)
    {
        if (_disposed)
            return;

        if (disposing)
        {
            _priceUpdates.Dispose();
        }

        _disposed = true;
    }
}

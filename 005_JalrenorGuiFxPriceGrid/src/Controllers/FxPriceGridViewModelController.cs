/*
 * Drives the FX price grid view model from curve-definition changes. While the curve publisher
 * connection is in a connected or reconnected state, the latest non-null definitions are sampled
 * every five seconds and handed to the refresh service after the grid is cleared and dispatcher
 * execution is stopped. When the refresh service reports a built grid, its columns and rows
 * replace the view model collections, the busy state clears and dispatcher execution restarts.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Common.Services.Connection;
using Jalrenor.Gui.Common.Services.Connection.Publication;
using Jalrenor.Gui.Fx.PriceGrid.Common;
using Jalrenor.Gui.Fx.PriceGrid.Services.GridBuilder;
using Jalrenor.Gui.Fx.PriceGrid.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Jalrenor.Gui.Fx.PriceGrid.Controllers;

/// <inheritdoc cref="IFxPriceGridViewModelController" />
internal sealed class FxPriceGridViewModelController : IFxPriceGridViewModelController
{
    private readonly IFxGridRefreshService _fxGridRefreshService;
    private readonly IDispatcherExecutionService _dispatcherExecutionService;
    /// <summary>
    /// Holds both subscriptions made in the constructor so that disposing the controller ends them.
    /// </summary>
    private readonly CompositeDisposable _disposables = new();
    private bool _disposed;

    public FxPriceGridViewModel ViewModel { get; } = new();

    public FxPriceGridViewModelController(
        ICurveControlService curveControlService,
        IFxGridRefreshService fxGridRefreshService,
        ICurvePublisherConnectionService curvePublisherConnectionService,
        IDispatcherExecutionService dispatcherExecutionService,
        ISchedulerProvider schedulerProvider)
    {
        _fxGridRefreshService = fxGridRefreshService;
        _dispatcherExecutionService = dispatcherExecutionService;

        // The view starts busy until the first grid arrives or a rebuild fails.
        ViewModel.IsBusy = true;
        ViewModel.BusyText = "Loading FX Prices...";
        ViewModel.ColumnInfos = new ObservableCollection<FxColumnInfo>();
        ViewModel.FxPriceRows = new ObservableCollection<FxPriceRowViewModel>();

        _fxGridRefreshService.FxGridInitialized
            .ObserveOn(schedulerProvider.Dispatcher)
            .Subscribe(OnFxGridInitialized)
            .AddTo(_disposables);

        // Passes only connected or reconnected states, so every reconnection re-emits the latest
        // definitions through CombineLatest.
        var connected = curvePublisherConnectionService.RunState
            .Where(state => state.In(HubConnectionRunState.Connected, HubConnectionRunState.Reconnected));

        // Sample emits at most one definitions list per five seconds, and only when a new
        // combination arrived in that window, so a burst of updates causes one rebuild.
        curveControlService.FxCurveDefinitions
            .Where(d => d != null)
            .CombineLatest(connected, (fx, _) => fx)
            .Sample(TimeSpan.FromSeconds(5), schedulerProvider.TaskPool)
            .ObserveOn(schedulerProvider.Dispatcher)
            .Subscribe(OnFxCurveDefinitions)
            .AddTo(_disposables);
    }

    [ExcludeFromCodeCoverage]
    ~FxPriceGridViewModelController()
    {
        Dispose(false);
    }

    /// <inheritdoc />
    public void Dispose()
    {
        GC.SuppressFinalize(this); // deregisters this instance from the finalization list.
        Dispose(true);
    }

    private void OnFxCurveDefinitions(IList<FxCurveDefinition> fxCurveDefinitions)
    {
        // Terminate existing grid subscriptions and clear grid
        try
        {
            // Stopping first keeps queued cell updates from the old grid from running while the
            // rows are cleared and rebuilt.
            _dispatcherExecutionService.Stop();

            ViewModel.ColumnInfos.Clear();
            ViewModel.FxPriceRows.Clear();

            // The grid is not filled here; the result arrives later through FxGridInitialized and
            // OnFxGridInitialized.
            _fxGridRefreshService.BuildFxPriceGrid(fxCurveDefinitions, _dispatcherExecutionService);
        }
        catch (Exception)
        {
            // An exception from the rebuild is swallowed here, which leaves the grid empty but no
            // longer busy.
            ViewModel.IsBusy = false;
            ViewModel.BusyText = null;
        }
    }

    private void OnFxGridInitialized(FxPriceGridArgs args)
    {
        // New collections replace the ones cleared earlier rather than being filled in place.
        ViewModel.ColumnInfos = new ObservableCollection<FxColumnInfo>(args.ColumnInfos);
        ViewModel.FxPriceRows = new ObservableCollection<FxPriceRowViewModel>(args.FxPriceRows);
        ViewModel.IsBusy = false;
        ViewModel.BusyText = null;

        // Restarted only after the new rows are in place, pairing with the Stop in
        // OnFxCurveDefinitions.
        _dispatcherExecutionService.Start();
    }

    /// <summary>
    /// Repeated calls are ignored through _disposed; the finalizer path only sets the flag.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (_disposed)
            return;

        if (disposing)
        {
            _disposables.Dispose();
        }

        _disposed = true;
    }
}

/*
 * Watches a manual price header band's manual curve and, on each non-null curve, refreshes the
 * band on the dispatcher. For each curve it writes the timestamp text, pushes the curve into the
 * band's price cells through the cell update service, and recomputes the CanUndoChanges and
 * CanUpdateOverrides flags. Those are the same flags that AutoSaveOverridesService observes to
 * toggle auto-save and run the update command. AttachBandInfo must come before SubscribeUpdates.
 */
using System;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.PriceGrid.Services.GridUpdate;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Jalrenor.Gui.PriceGrid.Services.Column.Manual;

internal sealed class ManualCurveMonitor : IManualCurveMonitor, IDisposable
{
    private readonly SerialDisposable            _serialDisposable = new();
    private readonly IManualCellUpdateService    _manualCellUpdateService;
    private readonly ISchedulerProvider          _schedulerProvider;
    private          ManualPriceHeaderBandInfo   _bandInfo;
    private          bool                        _disposed;

    public ManualCurveMonitor(IManualCellUpdateService manualCellUpdateService, ISchedulerProvider schedulerProvider)
    {
        _manualCellUpdateService = manualCellUpdateService;
        _schedulerProvider       = schedulerProvider;
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(disposing: true);
    }

    [ExcludeFromCodeCoverage]
    ~ManualCurveMonitor()
    {
        Dispose(disposing: false);
    }

    public void AttachBandInfo(ManualPriceHeaderBandInfo bandInfo) { _bandInfo = bandInfo; }

    public void SubscribeUpdates()
    {
        // Reassigning the SerialDisposable disposes any previous subscription, so repeated calls
        // leave a single active one. ObserveOn moves the band and cell updates onto the dispatcher
        // scheduler.
        _serialDisposable.Disposable
            = _bandInfo.ManualCurve().Where(curve => curve != null)
                       .ObserveOn(_schedulerProvider.Dispatcher)
                       .Subscribe(OnManualCurve);
    }

    public void UnsubscribeUpdates() { _serialDisposable.Disposable?.Dispose(); }

    private void OnManualCurve(DataContracts.DerivedCurves.ManualCurveDefinition<DataContracts.MonthlyTenor> manualCurve)
    {
        // The timestamp is converted to UTC and formatted with the default DateTime text.
        _bandInfo.CurveTimestamp = $"Timestamp : {manualCurve.Timestamp.ToUniversalTime()}";

        var cells = _bandInfo.Details().PriceCells();

        // The cells must be updated before the flags below are computed, since the flags read the
        // cells' manual-override state.
        _manualCellUpdateService.UpdateManualCellsFromPriceCurve(cells, manualCurve);

        // For an empty cell list, Exists returns false, so both flags end up false.
        var canUndo = cells.Exists(cell => cell.ManualOverride.HasManualChange);

        _bandInfo.ManualPriceBandInfo.CanUndoChanges       = canUndo;
        // For example, with three cells where one has a change and all are valid, both flags are
        // true. If one cell is invalid, undo stays available but updating is blocked.
        _bandInfo.ManualPriceBandInfo.CanUpdateOverrides   = canUndo && cells.TrueForAll(cell => cell.ManualOverride.IsValid);
    }

    /// <summary>
    /// On the finalizer path, only the flag is set.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (_disposed) return;

        if (disposing) { _serialDisposable.Dispose(); }

        _disposed = true;
    }
}

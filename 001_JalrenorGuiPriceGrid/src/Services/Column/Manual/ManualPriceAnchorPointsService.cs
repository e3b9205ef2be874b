/*
 * Loads the anchor points for the curve linked to a manual price band and pushes them into that
 * band's price cells. AttachBandInfo must be called before SubscribeUpdates. SubscribeUpdates
 * subscribes to the anchor point stream for the linked curve id and moves its results onto the
 * dispatcher. Each list received is passed, together with the band's current price cells, to the
 * manual cell update service. A failure is logged and shown in an error dialog. The subscription
 * is held in a SerialDisposable, so calling SubscribeUpdates again replaces it, and
 * UnsubscribeUpdates or Dispose ends it.
 */
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.PriceGrid.Common;
using Jalrenor.Gui.PriceGrid.Services.GridUpdate;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.PriceGrid.Services.Column.Manual;

internal sealed class ManualPriceAnchorPointsService : IManualPriceAnchorPointsService
{
    private readonly IAnchorPointIndexService _anchorPointIndexService;
    private readonly IManualCellUpdateService _manualCellUpdateService;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly ILogger _log;

    private readonly SerialDisposable _serialDisposable = new();

    private ManualPriceBandInfo _bandInfo;
    
    public ManualPriceAnchorPointsService(		
        IAnchorPointIndexService anchorPointIndexService,		
        IManualCellUpdateService manualCellUpdateService,
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory)		
    {		
        // The logger is named after the runtime type name.
        _log = loggerFactory.Create(GetType().Name);
        _anchorPointIndexService = anchorPointIndexService;		
        _manualCellUpdateService = manualCellUpdateService;
        _schedulerProvider = schedulerProvider;
    }

    /// <summary>
    /// Set by property injection rather than through the constructor. It is used only on the error
    /// path, and it has to be set before an anchor point error arrives because OnAnchorPointsError
    /// calls it directly.
    /// </summary>
    [Inject] public IErrorMessageDialogService ErrorMessageDialogService { get; set; }

    public void AttachBandInfo(ManualPriceBandInfo bandInfo)
    {
        _bandInfo = bandInfo;
    }

    public void SubscribeUpdates()
    {
        // Assigning Disposable disposes any earlier subscription. UpdatePriceCells and
        // OnAnchorPointsError are passed as the value and error handlers, and both run on the
        // dispatcher.
        _serialDisposable.Disposable = _anchorPointIndexService.GetPriceCurveAnchorPoints(_bandInfo.Details().LinkedCurve.Id)
            .ObserveOn(_schedulerProvider.Dispatcher)
            .SubscribeWithEx(UpdatePriceCells, OnAnchorPointsError);
    }

    private void UpdatePriceCells(List<AnchorPointDefinition> anchorPoints)
    {
        // Price cells are read from the band on every emission, so each update targets the band's
        // current cells rather than a snapshot.
        _manualCellUpdateService.UpdateManualCellsFromAnchorPoints(_bandInfo.Details().PriceCells(), anchorPoints);
    }

    private void OnAnchorPointsError(Exception ex)
    {
        // The curve id is read from the band again at error time, both for the log entry and for
        // the dialog text.
        _log.Error($"Failed to load Anchor Points [Curve Id - {_bandInfo.Details().LinkedCurve.Id}] : {ex.Message}");
        ErrorMessageDialogService.ShowDialog(
            new ErrorMessageDialogArgs("Anchor Points Error", $"Failed to load Anchor Points - Curve Id [{_bandInfo.Details().LinkedCurve.Id}]", true)
        );
    }

    public void UnsubscribeUpdates()
    {
        // Only the inner subscription is disposed, so a later SubscribeUpdates can reuse the
        // SerialDisposable.
        _serialDisposable.Disposable?.Dispose();
    }

    #region IDisposable pattern

    /// <summary>
    /// Finalizer
    /// </summary>
    [ExcludeFromCodeCoverage]
    ~ManualPriceAnchorPointsService()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The finalizer path passes false and skips the SerialDisposable, which only Dispose()
    /// releases.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            _serialDisposable.Dispose();
        }

        _disposed = true;
    }

    private bool _disposed;

    #endregion
}

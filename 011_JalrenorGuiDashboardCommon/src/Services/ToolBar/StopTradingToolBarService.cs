/*
 * Runs the toolbar action that marks every price curve non-tradeable, and controls when that
 * toolbar is shown and enabled. Attach installs the stop-trading command and two subscriptions
 * held in a composite disposable. One subscription shows the toolbar only when the admin API user
 * can update all its curve groups; the other enables the command when the hub connection is
 * Connected or Started and curve settings are loaded. Running the command disables it, shows
 * progress and subscribes to the non-tradeable request. Both success and error clear the progress,
 * re-enable the command, and report through a popup or an error dialog.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Common.Services.Connection;
using Jalrenor.Gui.Common.Services.Connection.Publication;
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;
using Prism.Commands;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Jalrenor.Gui.Dashboard.Common.Services.ToolBar;

/// <inheritdoc/>
public sealed class StopTradingToolBarService : IStopTradingToolBarService, IDisposable
{
    private readonly IPriceCurveSettingsNonTradeableService _priceCurveSettingsNonTradeableService;
    private readonly IAdminApiConnectionService _adminApiConnectionService;
    private readonly IErrorMessageDialogService _errorMessageDialogService;
    private readonly IPopupNotificationService _popupNotificationService;
    private readonly IProgressUpdateService _progressUpdateService;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly CompositeDisposable _disposables = new ();
    /// <summary>
    /// Holds the in-flight non-tradeable request subscription; assigning a new one disposes the
    /// previous one, and Dispose ends it.
    /// </summary>
    private readonly SerialDisposable _stopTradingDisposable = new ();

    private StopTradingToolBarViewModel _toolBar;
    private bool _canStopTrading;
    private bool _disposed;

    /// <summary>
    /// Initializes a new instance of the <see cref="StopTradingToolBarService"/> class.
    /// </summary>
    /// <param name="priceCurveSettingsNonTradeableService">The price curve tradeable service.</param>
    /// <param name="adminApiConnectionService">The admin api connection service.</param>
    /// <param name="errorMessageDialogService">The error message dialog service.</param>
    /// <param name="popupNotificationService">The popup notification service.</param>
    /// <param name="progressUpdateService">The progress update service.</param>
    /// <param name="schedulerProvider">The scheduler provider.</param>
    public StopTradingToolBarService(
        IPriceCurveSettingsNonTradeableService priceCurveSettingsNonTradeableService,
        IAdminApiConnectionService adminApiConnectionService,
        IErrorMessageDialogService errorMessageDialogService,
        IPopupNotificationService popupNotificationService,
        IProgressUpdateService progressUpdateService,
        ISchedulerProvider schedulerProvider)
    {
        _priceCurveSettingsNonTradeableService = priceCurveSettingsNonTradeableService;
        _adminApiConnectionService = adminApiConnectionService;
        _errorMessageDialogService = errorMessageDialogService;
        _popupNotificationService = popupNotificationService;
        _progressUpdateService = progressUpdateService;
        _schedulerProvider = schedulerProvider;
    }

    /// <inheritdoc />
    [ExcludeFromCodeCoverage]
    ~StopTradingToolBarService()
    {
        Dispose(false);
    }

    /// <inheritdoc/>
    public void Attach(StopTradingToolBarViewModel toolBar)
    {
        _toolBar = toolBar;
        // The CanExecute closure reads _canStopTrading on every query, so UpdateCanStopTrading
        // only has to raise the change notification.
        _toolBar.StopTradingCommand = new DelegateCommand(OnStopTrading, () => _canStopTrading);

        // The subscription is made on the task pool, and results are delivered on the dispatcher,
        // so ShowToolBar is set on the UI thread. All returns true for an empty permissions list,
        // so a user with no curve groups still sees the toolbar.
        _adminApiConnectionService.CurrentUser
                                      .SubscribeOn(_schedulerProvider.TaskPool)
                                      .ObserveOn(_schedulerProvider.Dispatcher)
                                      .Where(user => user is not null)
                                      .Select(user => user.CurveGroupPermissions.All(p => p.CanUpdate))
                                      .Subscribe(
                                  updateAll => toolBar.ShowToolBar = updateAll)
                               .AddTo(_disposables);

        // CombineLatest emits only after both streams have produced a value. For example, Started
        // with loaded true enables the command, while Connected with loaded false, or any other
        // state, disables it.
        _adminApiConnectionService.RunState
                                  .CombineLatest(_priceCurveSettingsNonTradeableService.CurveSettingsLoaded,
                                                 (state, loaded) => state.In(HubConnectionRunState.Connected, HubConnectionRunState.Started) && loaded)
                                  .Subscribe(UpdateCanStopTrading)
                                  .AddTo(_disposables);
    }

    private void OnStopTrading()
    {
        var progressArgs = new ProgressUpdateArgs(true, "Updating Price Curves to Non-Tradeable...");
        // The command is disabled before the request starts so that a second click cannot start a
        // parallel update while the first one is pending.
        UpdateCanStopTrading(false);
        _progressUpdateService.UpdateProgress(progressArgs);

        // Assigning to the serial disposable disposes any earlier request subscription; the error
        // handler ignores the exception details.
        _stopTradingDisposable.Disposable = _priceCurveSettingsNonTradeableService.SetAllPriceCurveSettingsNonTradeable()
           .Subscribe(
                _ => OnStopTradingSuccess(),
                _ => OnStopTradingError());
    }

    private void OnStopTradingSuccess()
    {
        _progressUpdateService.UpdateProgress(new ProgressUpdateArgs(false, null));
        // The command is re-enabled here regardless of connection state; the next RunState or
        // CurveSettingsLoaded emission sets the flag again.
        UpdateCanStopTrading(true);
        _popupNotificationService.SendPopupNotification("All Price Curves updated to", "NON-TRADEABLE");
    }

    private void OnStopTradingError()
    {
        _progressUpdateService.UpdateProgress(new ProgressUpdateArgs(false, null));
        var args = new ErrorMessageDialogArgs("Curve Update Error", "Failed to Set Curves to Non-Tradeable", true);
        _errorMessageDialogService.ShowDialog(args);
        // The error path mirrors the success path: progress is cleared first, then the dialog is
        // shown, then the command is re-enabled.
        UpdateCanStopTrading(true);
    }

    private void UpdateCanStopTrading(bool enabled)
    {
        _canStopTrading = enabled;
        _toolBar?.StopTradingCommand.RaiseCanExecuteChanged();
    }

    /// <inheritdoc />
    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            // The pending request is ended first, followed by the subscriptions created in Attach.
            _stopTradingDisposable?.Dispose();
            _disposables.Dispose();
        }

        _disposed = true;
    }
}

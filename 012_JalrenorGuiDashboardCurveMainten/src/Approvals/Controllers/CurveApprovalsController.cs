/*
 * Coordinates the curve approvals screen. Once the view fires InitializeCommand, it subscribes to
 * the item stream, loads or refreshes the data source on the dispatcher, and watches every item's
 * HasChanged to enable the toolbar's Update and Undo buttons. Toolbar Undo resets changed items to
 * ApprovalRequired. Toolbar Update sends all pending items through the update service and reports
 * success, warnings or failure, with the view model showing busy meanwhile. The property-injected
 * popup and error dialog services must be set before an update result arrives.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Enum;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.ViewModels;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.AdminActions;
using Jalrenor.Gui.Dashboard.Common.Services.ToolBar;
using Jalrenor.ServiceContracts;
using Microsoft.Extensions.DependencyInjection;
using DynamicData;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Controllers;

internal sealed class CurveApprovalsController : ICurveApprovalsController
{
    private readonly CompositeDisposable _disposables = [];
    /// <summary>
    /// Holds at most one in-flight update subscription; assigning a new one disposes the previous
    /// one.
    /// </summary>
    private readonly SerialDisposable _serverUpdateDisposable = new();

    private readonly ICurveApprovalItemsProvider _itemsProvider;
    private readonly ICurveApprovalItemsDataSource _dataSource;
    private readonly ICurveApprovalsToolBarService _toolBar;
    private readonly ICurveApprovalsUpdateService _updateService;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly ILogger _log;

    /// <summary>
    /// Holds the current HasChanged subscription, which is replaced whenever items are reloaded or
    /// changes are undone.
    /// </summary>
    private CompositeDisposable _itemsDisposables = [];
    private bool _disposed;

    private bool _initialized;

    public CurveApprovalsController(
        ICurveApprovalItemsProvider itemsProvider,
        ICurveApprovalItemsDataSource dataSource,
        ICurveApprovalsToolBarService toolBar,
        ICurveApprovalsUpdateService updateService,
        ISchedulerProvider schedulerProvider,
        ILoggerFactory loggerFactory)
    {
        _log = loggerFactory.Create(GetType());
        _itemsProvider = itemsProvider;
        _dataSource = dataSource;
        _toolBar = toolBar;
        _updateService = updateService;
        _schedulerProvider = schedulerProvider;

        // The screen shows as busy from construction until OnInitialized runs.
        ViewModel.IsBusy = true;
        ViewModel.BusyText = "Loading Curve Approvals...";
        ViewModel.InitializeCommand = new Prism.Commands.DelegateCommand(OnInitialized);
    }

    [Inject] public IPopupNotificationService? PopupNotificationService { get; set; }
    [Inject] public IErrorMessageDialogService? ErrorMessageDialogService { get; set; }

    #region Initialization

    private void OnInitialized()
    {
        // Guards against the command firing again, which would add duplicate stream and toolbar
        // subscriptions.
        if (_initialized)
            return;

        ViewModel.IsBusy = false;
        ViewModel.BusyText = null;

        // Null emissions are dropped, and each list is handled on the dispatcher scheduler.
        _itemsProvider.CurveApprovalItems(_dataSource)
            .Where(items => items != null)
            .ObserveOn(_schedulerProvider.Dispatcher)
            .Subscribe(UpdateCurveApprovalItems)
            .AddTo(_disposables);

        _toolBar.Update
            .Subscribe(_ => OnToolBarUpdate())
            .AddTo(_disposables);

        _toolBar.UndoChanges
            .Subscribe(_ => OnToolBarUndo())
            .AddTo(_disposables);

        _initialized = true;
    }

    #endregion

    #region ToolBarCommands

    private void OnToolBarUndo()
    {
        // Dropping the change subscription first keeps the status resets below from feeding
        // OnItemsChanged one item at a time; it is resubscribed afterwards.
        _itemsDisposables?.Dispose();
        _itemsDisposables = [];

        foreach (var item in _dataSource.Items().Where(i => i.HasChanged))
            item.Status = CurveApprovalStatus.ApprovalRequired;

        // Arguments evaluate left to right, so SubscribeItemsChanged replaces _itemsDisposables
        // before AddTo reads it, and the subscription lands in that new composite.
        SubscribeItemsChanged().AddTo(_itemsDisposables);

        // Every reset item is back at ApprovalRequired, so both buttons are cleared directly.
        _toolBar.SetCanUpdate(false);
        _toolBar.SetCanUndoChanges(false);
    }

    private void OnToolBarUpdate()
    {
        ViewModel.BusyText = "Updating Approvals...";
        ViewModel.IsBusy = true;

        _log.Info("Updating Approvals...");

        try
        {
            // Only items in a pending state are sent, and ToList snapshots them so later status
            // edits do not change this batch.
            var pendingItems = _dataSource.Items().Where(i => i.IsPendingState).ToList();

            // The update service is handed the task-pool scheduler, and results arrive in
            // OnCurveApprovalsCompleted or OnCurveApprovalsError.
            _serverUpdateDisposable.Disposable =
                _updateService.UpdateCurveApprovals(pendingItems, _schedulerProvider.TaskPool)
                    .Subscribe(
                        OnCurveApprovalsCompleted,
                        OnCurveApprovalsError);
        }
        catch (Exception exception)
        {
            // Synchronous throws, such as the update service rejecting an unmappable item while
            // building its actions, take the same error path so the busy state is cleared.
            OnCurveApprovalsError(exception);
        }
    }

    private void OnCurveApprovalsCompleted(AdminApiActionCompleted actionCompleted)
    {
        ViewModel.IsBusy = false;
        ViewModel.BusyText = null;

        // A result with warnings shows a dialog with WarningMessage; a clean result only sends a
        // popup.
        if (!actionCompleted.CompletedWithWarnings)
        {
            _log.Info("Approvals Update Completed");
            PopupNotificationService!.SendPopupNotification("Approvals Update Completed");
        }
        else
        {
            _log.Warn("Approvals Update Completed Completed with Warnings : " + actionCompleted.WarningMessage);
            ErrorMessageDialogService!.ShowDialog(
                new ErrorMessageDialogArgs
                    ("Approvals Update Completed Completed with Warnings", actionCompleted.WarningMessage!, true));
        }
    }

    private void OnCurveApprovalsError(Exception error)
    {
        _log.Warn("Approvals Update Failed : " + error.Message);
        ViewModel.IsBusy = false;
        ViewModel.BusyText = null;

        ErrorMessageDialogService!.ShowDialog(
            new ErrorMessageDialogArgs("Approvals Update Failed", error.Message, true));
    }

    #endregion

    #region UpdateItems

    private void UpdateCurveApprovalItems(IList<CurveApprovalItem> items)
    {
        _itemsDisposables?.Dispose();
        _itemsDisposables = [];

        // The first non-null list creates the bound collection, and later lists refresh the same
        // data source in place.
        if (ViewModel.CurveApprovalItems is null)
            ViewModel.CurveApprovalItems = _dataSource.InitializeDataSource(items);
        else
            _dataSource.RefreshItems(items);

        // Freshly loaded items start with both toolbar buttons disabled, and the subscription
        // below re-enables them when any item changes.
        _toolBar.SetCanUpdate(false);
        _toolBar.SetCanUndoChanges(false);

        SubscribeItemsChanged().AddTo(_itemsDisposables);
    }

    private IDisposable SubscribeItemsChanged()
    {
        _itemsDisposables = new CompositeDisposable();

        // AutoRefresh re-emits the collection whenever any item's HasChanged changes, so
        // OnItemsChanged sees the whole set each time.
        return _dataSource.Connect(null)
            .AutoRefresh(i => i.HasChanged)
            .ToCollection()
            .Subscribe(OnItemsChanged);
    }

    private void OnItemsChanged(IEnumerable<CurveApprovalItem> items)
    {
        // Example: with three items and one approved, this gives true and enables both buttons;
        // undoing that row gives false and disables them.
        var hasChanges = items.Any(i => i.HasChanged);
        _toolBar.SetCanUpdate(hasChanges);
        _toolBar.SetCanUndoChanges(hasChanges);
    }

    #endregion

    #region Dispose

    [ExcludeFromCodeCoverage]
    ~CurveApprovalsController() => Dispose(false);

    /// <summary>
    /// This initializer runs before the constructor body, so the constructor can already set IsBusy
    /// and the command on it.
    /// </summary>
    public CurveApprovalsViewModel ViewModel { get; } = new();

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        if (_disposed)
            return;

        // Only the explicit Dispose path releases _disposables, and _disposed turns repeat calls
        // into no-ops.
        if (disposing)
            _disposables.Dispose();

        _disposed = true;
    }

    #endregion
}

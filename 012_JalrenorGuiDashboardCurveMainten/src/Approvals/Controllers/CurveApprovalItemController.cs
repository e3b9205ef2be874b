/*
 * Drives one curve approval row by building its view model, wiring its Approve, Reject, Undo and
 * ViewDraft commands, and keeping their enabled state in step with the row. Approve and Reject
 * move the status to a pending state, and Undo moves it back to ApprovalRequired. Each status or
 * read-only change is observed on the dispatcher, which recomputes HasChanged and the update flag
 * and re-queries the three guarded commands. The subscriptions live in one composite that Dispose
 * releases.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Enum;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Controllers;

internal sealed class CurveApprovalItemController : ICurveApprovalItemController
{
    /// <summary>
    /// Owns the two property-change subscriptions made in the constructor; disposing it stops
    /// command-state updates.
    /// </summary>
    private readonly CompositeDisposable _disposables = [];
    private readonly ICurveApprovalsNavigationService _navigationService;
    /// <summary>
    /// Shared by Approve and Reject through CanExecute, and recomputed only in
    /// UpdateCommandsEnabled.
    /// </summary>
    private bool _canUpdate;
    private bool _disposed;

    public CurveApprovalItemController(
        ICurveApprovalsNavigationService navigationService,
        ISchedulerProvider schedulerProvider)
    {
        _navigationService = navigationService;
        ViewModel = new CurveApprovalItem(this);

        // Both subscriptions hop to the dispatcher scheduler, so command state is recomputed there
        // rather than inside the property setter.
        ViewModel.ObservePropertyChanged(vm => vm.IsReadOnly)
            .ObserveOn(schedulerProvider.Dispatcher)
            .Subscribe(_ => UpdateCommandsEnabled())
            .AddTo(_disposables);

        ViewModel.ObservePropertyChanged(vm => vm.Status)
            .ObserveOn(schedulerProvider.Dispatcher)
            .Subscribe(_ => UpdateCommandsEnabled())
            .AddTo(_disposables);

        ViewModel.ApproveCommand = new Prism.Commands.DelegateCommand(OnApprove, CanExecute);
        ViewModel.RejectCommand = new Prism.Commands.DelegateCommand(OnReject, CanExecute);
        ViewModel.UndoCommand = new Prism.Commands.DelegateCommand(OnUndo, CanUndo);
        // This command has no can-execute guard, so ViewDraft stays enabled in every state, but it
        // acts only for manual items.
        ViewModel.ViewDraftCommand = new Prism.Commands.DelegateCommand(OnNavigateCurve);

        // This must run after the commands are assigned, because RaiseCommands calls each of
        // them.
        UpdateCommandsEnabled();
    }

    public CurveApprovalItem ViewModel { get; }

    #region Commands

    private void OnApprove()
    {
        ViewModel.Status = CurveApprovalStatus.ApprovalPending;
    }

    private void OnReject()
    {
        ViewModel.Status = CurveApprovalStatus.RejectionPending;
    }

    private void OnUndo()
    {
        ViewModel.Status = CurveApprovalStatus.ApprovalRequired;
    }

    private void OnNavigateCurve()
    {
        // Fx and Calculated items do nothing here; a manual item passes its id and the actioning
        // user's name to the navigation service.
        if (ViewModel.ItemType == CurveApprovalItemType.Manual)
            _navigationService.NavigateToManualCurveDraft(ViewModel.Id, ViewModel.ActionedByUserName);
    }

    #endregion

    #region CommandHelpers

    private void UpdateCommandsEnabled()
    {
        // Example: an editable row in ApprovalRequired gives HasChanged false and _canUpdate true,
        // so Approve and Reject are enabled and Undo is not. After Approve sets ApprovalPending
        // the two values swap. A read-only row makes both false, which disables all three
        // commands.
        ViewModel.HasChanged = !ViewModel.IsReadOnly && ViewModel.Status != CurveApprovalStatus.ApprovalRequired;
        _canUpdate = !ViewModel.IsReadOnly && ViewModel.Status == CurveApprovalStatus.ApprovalRequired;

        RaiseCommands();
    }

    private void RaiseCommands()
    {
        ViewModel.ApproveCommand!.RaiseCanExecuteChanged();
        ViewModel.RejectCommand!.RaiseCanExecuteChanged();
        ViewModel.UndoCommand!.RaiseCanExecuteChanged();
    }

    private bool CanExecute() => _canUpdate;

    private bool CanUndo() => ViewModel.HasChanged;

    #endregion

    #region IDisposable

    [ExcludeFromCodeCoverage]
    ~CurveApprovalItemController() => Dispose(false);

    public void Dispose()
    {
        // Suppressing finalization first means the finalizer never runs for an explicitly disposed
        // instance.
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        if (_disposed)
            return;

        // The composite is released only on the explicit Dispose path, while the finalizer path
        // just marks the object disposed; the _disposed flag turns repeat calls into no-ops.
        if (disposing)
            _disposables.Dispose();

        _disposed = true;
    }

    #endregion
}

/*
 * Combines the edit permission, both premium grids' update, undo and error streams, and the
 * fee-change stream. Each combined emission pushes the Update state, Undo state and validation
 * errors to the toolbar. Calling Attach again replaces the earlier subscription.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Dashboard.Common.Services.ToolBar;

namespace Jalrenor.Gui.Dashboard.Premiums.Services;

/// <summary>
/// Update is enabled when the user may edit, something has changed and no row is invalid; Undo when
/// the user may edit and something has changed. The rows' validation errors go to the toolbar.
/// </summary>
internal sealed class PremiumsEditorToolBarCalculator : IPremiumsEditorToolBarCalculator
{
    private readonly SerialDisposable _subscription = new();

    public void Attach(IPremiumsEditorToolBarService toolBarService, IObservable<bool> canEditPremiums,
        IPremiumThresholdRowService volumePremiumRowService, IPremiumThresholdRowService validityPremiumRowService,
        IPriceCurveFeesService priceCurveFeesService)
    {
        IList<string> noErrors = new List<string>();
        // CombineLatest waits until every source has emitted. The StartWith seeds let it start as
        // soon as canEditPremiums emits, which has no seed, so nothing is set before that.
        // Example: edit allowed, no errors and only the fees changed enables both Update and Undo;
        // one error turns Update off but leaves Undo on.
        _subscription.Disposable = Observable.CombineLatest(
                canEditPremiums,
                volumePremiumRowService.CanExecuteUpdateCommand.StartWith(false),
                validityPremiumRowService.CanExecuteUpdateCommand.StartWith(false),
                volumePremiumRowService.CanExecuteUndoCommand.StartWith(false),
                validityPremiumRowService.CanExecuteUndoCommand.StartWith(false),
                priceCurveFeesService.HasChanged.StartWith(false),
                volumePremiumRowService.ValidationErrors.StartWith(noErrors),
                validityPremiumRowService.ValidationErrors.StartWith(noErrors),
                (canEdit, volumeUpdate, validityUpdate, volumeUndo, validityUndo, feesChanged, volumeErrors, validityErrors) =>
                {
                    // Distinct shows a message reported by both grids only once.
                    var errors = volumeErrors.Concat(validityErrors).Distinct().ToList();
                    toolBarService.SetCanUpdate(canEdit && errors.Count == 0 && (volumeUpdate || validityUpdate || feesChanged));
                    toolBarService.SetCanUndo(canEdit && (volumeUndo || validityUndo || feesChanged));
                    if (errors.Count > 0)
                    {
                        toolBarService.SetValidationErrors(errors);
                    }
                    else
                    {
                        toolBarService.ClearValidation();
                    }

                    // All the work happens in the selector; Subscribe without a handler just keeps
                    // the chain running.
                    return errors.Count;
                })
            .Subscribe();
    }

    public void Dispose() => _subscription.Dispose();
}

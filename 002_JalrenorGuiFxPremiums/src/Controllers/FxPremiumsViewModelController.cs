/*
 * Manages an FX premiums screen by turning per-curve pips buffer data from the curve control
 * service into editable view-model rows and sending the edited periods back through the update
 * service. Incoming buffers and settings streams are moved to the dispatcher and rebuild the rows
 * or refresh edit rights. Selection changes then decide which Add, Remove and toolbar Update
 * actions are enabled. A toolbar Update checks the selected curve for duplicate periods and sends
 * the periods. The result, success or error, comes back on the dispatcher and clears the busy
 * state. Edit rights come from whether a curve setting's publisher is the current user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Fx.Premiums.Models;
using Jalrenor.Gui.Fx.Premiums.ViewModels;
using Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;
using Jalrenor.Gui.Dashboard.Common.Services.ToolBar;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.ServiceContracts;
using Prism.Commands;

namespace Jalrenor.Gui.Fx.Premiums.Controllers;

public interface IFxPremiumsViewModelController : IDisposable
{
    FxPremiumsViewModel ViewModel { get; }
}

public sealed class FxPremiumsViewModelController : IFxPremiumsViewModelController
{
    private readonly ICurveControlService _curveControlService;
    private readonly IFxPremiumsToolBarService _toolBarService;
    private readonly IFxCurvePipsBufferUpdateService _fxCurvePipsBufferUpdateService;
    private readonly IPopupNotificationService _popupNotificationService;
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly ILogger _log;
    /// <summary>
    /// Holds every constructor subscription so that one Dispose call ends them all.
    /// </summary>
    private readonly CompositeDisposable _disposables = new CompositeDisposable();
    /// <summary>
    /// Watches the selected curve's period edits; assigning a new subscription disposes the
    /// previous one, so only one curve is watched at a time.
    /// </summary>
    private readonly SerialDisposable _selectedFxCurveDisposable = new SerialDisposable();
    /// <summary>
    /// Holds the pending update call; starting another update disposes the previous subscription,
    /// so its completion or error no longer reaches this controller.
    /// </summary>
    private readonly SerialDisposable _updateFxCurveDisposable = new SerialDisposable();
    private bool _canExecuteAddCommand;
    private bool _canExecuteRemoveCommand;
    private bool _disposed;
    /// <summary>
    /// Created at field initialisation, so the constructor can attach commands to it before any
    /// stream emits.
    /// </summary>
    public FxPremiumsViewModel ViewModel { get; set; } = new FxPremiumsViewModel();

    public FxPremiumsViewModelController(ICurveControlService curveControlService, IFxPremiumsToolBarService toolBarService,
        IFxCurvePipsBufferUpdateService fxCurvePipsBufferUpdateService, IPopupNotificationService popupNotificationService, ISchedulerProvider schedulerProvider, ILoggerFactory loggerFactory)
    {
        _curveControlService = curveControlService;
        _toolBarService = toolBarService;
        _fxCurvePipsBufferUpdateService = fxCurvePipsBufferUpdateService;
        _popupNotificationService = popupNotificationService;
        _schedulerProvider = schedulerProvider;
        _log = loggerFactory.Create(GetType().Name);

        // A toolbar Update click runs the duplicate check and save for the currently selected
        // curve.
        _toolBarService.Update.Subscribe(_ => { OnUpdateFxCurvePeriodCommand(); }).AddTo(_disposables);
        // Both commands read the flags on every CanExecute query, so the flags only take effect
        // once UpdateCanExecuteAddCommand or UpdateCanExecuteRemoveCommand raises
        // CanExecuteChanged.
        ViewModel.AddNewFxCurvePeriodCommand = new DelegateCommand(OnAddNewFxCurvePeriodCommand, () => _canExecuteAddCommand);
        ViewModel.RemoveFxCurvePeriodCommand = new DelegateCommand(OnRemoveFxCurvePeriodCommand, () => _canExecuteRemoveCommand);
        ViewModel.MessageDialog.DialogOkCommand = new DelegateCommand(() => { ViewModel.ShowDialog = false; });
        ViewModel.MessageDialog.CompletedDialogOkCommand = new DelegateCommand(() => { ViewModel.ShowCompletedDialog = false; });

        // Null emissions are dropped, and the rest are marshalled to the dispatcher because the
        // handler rebuilds bound collections.
        _curveControlService.FxCurvePipsBuffers
            .Where(d => d != null)
            .ObserveOn(schedulerProvider.Dispatcher)
            .Subscribe(OnFxCurvePipsBufferLoaded)
            .AddTo(_disposables);

        _curveControlService.FxCurveSettings
            .Where(d => d != null)
            .ObserveOn(schedulerProvider.Dispatcher)
            .Subscribe(OnFxCurveSettingsLoaded)
            .AddTo(_disposables);

        // A new curve selection resets the command states and re-targets the edit watcher.
        ViewModel.ObservePropertiesChanged(vm => vm.SelectedFxCurvePipsGui)
            .ObserveOn(_schedulerProvider.Dispatcher)
            .Subscribe(_ => OnSelectedFxCurve())
            .AddTo(_disposables);

        ViewModel.ObservePropertiesChanged(vm => vm.SelectedFxPipsBufferPeriodGui)
            .ObserveOn(_schedulerProvider.Dispatcher)
            .Subscribe(_ => OnSelectedFxCurvePeriod())
            .AddTo(_disposables);
    }

    private void OnSelectedFxCurvePeriod()
    {
		//exit if selection cleared or user has no edit rights on fx curve
		if(ViewModel.SelectedFxPipsBufferPeriodGui == null
		   || !ViewModel.SelectedFxCurvePipsGui.AllowEdit)
        {
            UpdateCanExecuteRemoveCommand(false);
            return;
        }
        UpdateCanExecuteRemoveCommand(true);
    }

    private void OnUpdateFxCurvePeriodCommand()
    {
        if (ViewModel.SelectedFxCurvePipsGui == null)
            return;

        // Groups periods by day type and start time and keeps only the members of groups with more
        // than one entry. For example, two business-day periods both starting at 09:00 form a
        // group of 2, so the list holds 2 items and the save is blocked.
        var periodItems = ViewModel.SelectedFxCurvePipsGui.FxCurvePips
            .GroupBy(s => new { s.IsBusinessDay, s.StartTime })
            .Where(g => g.Count() > 1)  // Check if the group has more than one entry
            .SelectMany(g => g)  // Flattening the results
            .ToList();  // Convert the result back to a list if necessary


        // A non-empty result always holds at least two items, so this test is true exactly when
        // any duplicate exists.
        if(periodItems.Count > 1)
        {
	        ViewModel.MessageDialog.DialogMessages = new[] { "Duplicate period added. Please remove to continue." };
	        ViewModel.ShowDialog = true;
            return;
        }

        _log.Info($"Updating existing fx premium : {ViewModel.SelectedFxCurvePipsGui.CurrencyPair}");
        ViewModel.IsBusy = true;
        ViewModel.BusyText = $"Updating existing fx premium : {ViewModel.SelectedFxCurvePipsGui.CurrencyPair}";

        var fxCurvePipsBuffer = GetUpdatedFxCurvePipsBuffer();
        // The update runs on the task pool, and its completion or error is brought back to the
        // dispatcher before the view model is touched.
        _updateFxCurveDisposable.Disposable = _fxCurvePipsBufferUpdateService.Update(fxCurvePipsBuffer, _schedulerProvider.TaskPool)
                                                    .ObserveOn(_schedulerProvider.Dispatcher)
                                                    .Subscribe(_ => OnUpdateCompleted(), OnError);
    }

    private void OnRemoveFxCurvePeriodCommand()
    {
	    // Matches on all three fields, so when two periods are identical the first one found is
	    // removed.
	    var period = ViewModel.SelectedFxCurvePipsGui.FxCurvePips.FirstOrDefault(x =>
		    x.IsBusinessDay == ViewModel.SelectedFxPipsBufferPeriodGui.IsBusinessDay &&
		    x.StartTime == ViewModel.SelectedFxPipsBufferPeriodGui.StartTime &&
		    x.PipsBuffer == ViewModel.SelectedFxPipsBufferPeriodGui.PipsBuffer);
        if (period == null)
			return;
        ViewModel.SelectedFxCurvePipsGui.FxCurvePips.Remove(period);

        // Removing a period changes the curve, so the toolbar Update is enabled.
        UpdateCanUpdateFxCurvePeriodCommand(true);
    }

    private void OnUpdateCompleted()
    {
        _log.Info("Fx Premium update completed !");

        if (ViewModel.SelectedFxCurvePipsGui != null)
        {
			var message = ViewModel.SelectedFxCurvePipsGui.CurrencyPair + " successfully updated.";
            _popupNotificationService.SendPopupNotification("FX Premiums", message);

            ViewModel.MessageDialog.DialogMessage = ViewModel.SelectedFxCurvePipsGui.CurrencyPair + " successfully updated.";
            ViewModel.ShowCompletedDialog = true;
        }
		// Runs even when no curve is selected, so the busy state always clears after success.
		ResetControl();
    }

	private void ResetControl()
    {
        ViewModel.IsBusy = false;
        ViewModel.BusyText = "";
        // With no selected curve, Add is disabled.
        var hasEditRights = ViewModel.SelectedFxCurvePipsGui?.AllowEdit ?? false;
        UpdateCanExecuteAddCommand(hasEditRights);
        UpdateCanUpdateFxCurvePeriodCommand(false);
        UpdateCanExecuteRemoveCommand(false);
    }

    /// <summary>
    /// Clears the busy state but leaves the command flags as they were, so the user can correct the
    /// periods and retry.
    /// </summary>
    private void OnError(Exception ex)
    {
        _log.Error("Fx Premium update failed !"+ex.Message);

        ViewModel.IsBusy = false;
        ViewModel.BusyText = "";
        ViewModel.MessageDialog.DialogMessages = new[] { ex.Message };
        ViewModel.ShowDialog = true;
    }

    private void OnAddNewFxCurvePeriodCommand()
    {
        var fxPipsBufferPeriodGui = new FxPipsBufferPeriodGui();
        // The new blank period is not covered by the current edit watcher, so the toolbar Update
        // is enabled here directly.
        ViewModel.SelectedFxCurvePipsGui.FxCurvePips.Add(fxPipsBufferPeriodGui);

        UpdateCanUpdateFxCurvePeriodCommand(true);
    }

    private void OnFxCurvePipsBufferLoaded(IEnumerable<FxCurvePipsBuffer> fxCurvePips)
    {
        // Rebuilds the rows from scratch on each emission, so editing of earlier rows is replaced.
        ViewModel.FxCurvePipsGui.Clear();

        // ViewModel.FxCurvePips keeps every buffer sorted by curve id, including those skipped
        // below; only the displayed rows are filtered.
        ViewModel.FxCurvePips = fxCurvePips.OrderBy(x => x.FxCurveId).ToList();
        foreach (var fxCurvePip in ViewModel.FxCurvePips)
        {
            var fxCurvePipsBufferGui = new FxCurvePipsBufferGui();
            var fxCurveDefinition = _curveControlService.GetFxCurveDefinitionsSnapshot().FirstOrDefault(x => x.Id == fxCurvePip.FxCurveId);
            var fxCurveSetting = _curveControlService.GetFxCurveSettingsSnapshot().FirstOrDefault(x => x.FxCurveDefinitionId == fxCurvePip.FxCurveId);

            // A curve is shown only when both a definition and a setting exist and the definition
            // is a market data feed.
            if (fxCurveDefinition == null || fxCurveSetting == null || !fxCurveDefinition.IsMarketDataFeed)
                continue;

            fxCurvePipsBufferGui.CurveId = fxCurvePip.FxCurveId;
            fxCurvePipsBufferGui.CurrencyPair = fxCurveDefinition.Description;
            // Edit rights are granted only to the user who publishes the curve's setting.
            fxCurvePipsBufferGui.AllowEdit = fxCurveSetting.PublisherId == _curveControlService.CurrentUserSnapshot.Id;

            // This runs for each curve kept, so while a curve is selected the last curve's rights
            // set Add and Remove until ResetControl or a selection change overrides them.
            UpdateCanExecuteAddCommand(ViewModel.SelectedFxCurvePipsGui != null && fxCurvePipsBufferGui.AllowEdit);
            UpdateCanExecuteRemoveCommand(ViewModel.SelectedFxCurvePipsGui != null && fxCurvePipsBufferGui.AllowEdit);

            foreach (var pipsBufferPeriod in fxCurvePip.PipsBufferPeriods)
            {
                // Periods are copied into new view-model objects, so edits change the rows and not
                // the loaded contracts.
                var fxPipsBufferPeriodGui = new FxPipsBufferPeriodGui { IsBusinessDay = pipsBufferPeriod.IsBusinessDay, StartTime = pipsBufferPeriod.StartTime, PipsBuffer = pipsBufferPeriod.PipsBuffer };
                fxCurvePipsBufferGui.FxCurvePips.Add(fxPipsBufferPeriodGui);
            }
            ViewModel.FxCurvePipsGui.Add(fxCurvePipsBufferGui);
        }
        _log.Info("fx curve pips buffer list updated");
    }

    private void OnFxCurveSettingsLoaded(IList<FxCurveSetting> fxCurveSettings)
    {
        // Only rows already built by OnFxCurvePipsBufferLoaded are refreshed; settings for curves
        // without a row are ignored.
        foreach (var fx in ViewModel.FxCurvePipsGui)
        {
            var fxCurveSetting = fxCurveSettings.FirstOrDefault(x => x.FxCurveDefinitionId == fx.CurveId);
            if (fxCurveSetting == null) continue;
            fx.AllowEdit = fxCurveSetting.PublisherId == _curveControlService.CurrentUserSnapshot.Id;

            UpdateCanExecuteRemoveCommand(fx.AllowEdit);
            UpdateCanExecuteAddCommand(fx.AllowEdit);
            UpdateCanUpdateFxCurvePeriodCommand(false);
        }
        // The per-row command updates above are overridden here: Add follows the selected curve's
        // rights, and Update and Remove are disabled.
        ResetControl();
        _log.Info("fx curve settings updated");
    }

    private void OnSelectedFxCurve()
    {
        if (ViewModel.SelectedFxCurvePipsGui == null)
        {
            // Clearing the curve also clears the period selection and stops the edit watcher.
            ViewModel.IsSelectedFxPips = false;
            ViewModel.SelectedFxPipsBufferPeriodGui = null;
            _selectedFxCurveDisposable.Disposable?.Dispose();
            return;
        }

        if (ViewModel.SelectedFxCurvePipsGui != null)
        {
            ViewModel.IsSelectedFxPips = true;
            // A fresh selection starts with no pending edits and no selected period.
            UpdateCanUpdateFxCurvePeriodCommand(false);
            UpdateCanExecuteRemoveCommand(false);
            if(ViewModel.SelectedFxCurvePipsGui.AllowEdit)
            {
                UpdateCanExecuteAddCommand(true);
                // Any change to an existing period's day type, start time or buffer enables the
                // toolbar Update.
                _selectedFxCurveDisposable.Disposable = ObserveSelectedFxCurve(ViewModel.SelectedFxCurvePipsGui)
                    .Subscribe(_ => UpdateCanUpdateFxCurvePeriodCommand(true));
            }
            else
            {
                UpdateCanExecuteAddCommand(false);
                // Read-only curves get no edit watcher, so their edits never enable Update.
                _selectedFxCurveDisposable.Disposable?.Dispose();
            }

        }
    }

    /// <summary>
    /// Each subscriber gets its own set of property subscriptions. Only the periods present at
    /// subscribe time are watched, so periods added later enable Update through the Add handler
    /// instead.
    /// </summary>
    private static IObservable<Unit> ObserveSelectedFxCurve(FxCurvePipsBufferGui fxCurvePipsBuffer)
        => Observable.Create<Unit>(obs =>
        {
            var disposables = new CompositeDisposable();
            foreach (var fxPip in fxCurvePipsBuffer.FxCurvePips)
            {
                fxPip.ObservePropertyChanged(p => p.IsBusinessDay)
                    .Merge(fxPip.ObservePropertyChanged(p => p.StartTime))
                    .Merge(fxPip.ObservePropertyChanged(p => p.PipsBuffer))
                    .Subscribe(_ => obs.OnNext(Unit.Default))
                    .AddTo(disposables);
            }
            return ()=> disposables.Dispose();
        });

    private FxCurvePipsBuffer GetUpdatedFxCurvePipsBuffer()
    {
	    var periodBufferObj = GetSelectedPipsBufferPeriod();
        // Sends the selected curve's periods in their on-screen order, always marked Active.
        return new FxCurvePipsBuffer(ViewModel.SelectedFxCurvePipsGui.CurveId, periodBufferObj.ToArray(), EntityStatus.Active);

    }

    private List<PipsBufferPeriod> GetSelectedPipsBufferPeriod()
    {
	    var periodList = new List<PipsBufferPeriod>();
        foreach (var fxPipsBufferPeriodGui in ViewModel.SelectedFxCurvePipsGui.FxCurvePips)
        {
	        var pipsBufferPeriod = new PipsBufferPeriod(fxPipsBufferPeriodGui.IsBusinessDay, fxPipsBufferPeriodGui.StartTime, fxPipsBufferPeriodGui.PipsBuffer);
	        periodList.Add(pipsBufferPeriod);
        }
        return periodList;
    }

    /// <summary>
    /// The toolbar owns the Update button's enabled state, so this forwards to the toolbar service
    /// instead of keeping a local flag.
    /// </summary>
    private void UpdateCanUpdateFxCurvePeriodCommand(bool value) => _toolBarService.SetCanUpdate(value);

    private void UpdateCanExecuteAddCommand(bool value)
    {
        _canExecuteAddCommand = value;
        ViewModel.AddNewFxCurvePeriodCommand.RaiseCanExecuteChanged();
    }

    private void UpdateCanExecuteRemoveCommand(bool value)
    {
        _canExecuteRemoveCommand = value;
        ViewModel.RemoveFxCurvePeriodCommand.RaiseCanExecuteChanged();
    }

    /// <summary>
    /// Finalization is suppressed before disposing, since managed cleanup happens here.
    /// </summary>
    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    ~FxPremiumsViewModelController() => Dispose(false);

    private void Dispose(bool disposing)
    {
        // Repeat calls do nothing after the first one.
        if (_disposed)
            return;

        // The finalizer path passes false and releases nothing, because the subscriptions are
        // managed objects.
        if (disposing)
        {
            _disposables.Dispose();
            _selectedFxCurveDisposable.Dispose();
            _updateFxCurveDisposable.Dispose();
        }

        _disposed = true;
    }
}

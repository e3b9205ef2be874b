/*
 * Keeps the month-end auto roll switch in step with a dynamic configuration entry and writes the
 * user's changes back to it. The curve control service sends configuration lists and roll history,
 * and both are handled on the dispatcher. The configuration lists set the switch, and the roll
 * history sets the auto-roll-failed flag. When the user changes AutoRollOn, an update goes out
 * through the configuration update service, and the switch stays disabled until that update
 * completes or fails. Changes this controller makes itself are wrapped in a transaction state, so
 * the AutoRollOn watcher does not send them back as updates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Configuration;
using Jalrenor.Gui.Common;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;
using Jalrenor.ServiceContracts;
using JetBrains.Annotations;
using Microsoft.Extensions.DependencyInjection;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Controllers
{
    [UsedImplicitly]
    internal  sealed class AutoRollConfigViewModelController : IAutoRollConfigViewModelController
    {
        private readonly IDynamicConfigurationUpdateService _configurationUpdateService;
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly ILogger _log;
        /// <summary>
        /// Set from each configuration list. It becomes null when the latest list has no matching
        /// entry. UpdateAutoRoll reuses its Id, category and name.
        /// </summary>
        private DynamicConfiguration? _autoRollConfiguration;

        private bool _disposed;

        /// <summary>
        /// Holds the subscription of the pending update. Assigning a new one disposes the previous
        /// one, so only the latest update's result reaches the callbacks.
        /// </summary>
        private readonly SerialDisposable _updateDisposable = new();
        private readonly CompositeDisposable _disposables = new();
        /// <summary>
        /// Marks changes to AutoRollOn made by this controller, which the watcher set up in the
        /// constructor must not turn into updates.
        /// </summary>
        private readonly TransactionContextState _autoRollConfigUpdate = new();
        private readonly TransactionContextState _autoRollConfigRollback = new();

  [Inject]
public IPopupNotificationService PopupNotificationService { get; set; }

  [Inject] 
        public IErrorMessageDialogService ErrorMessageDialogService { get; set; }

        public ViewModels.AutoRollConfigViewModel ViewModel { get; } = new();

        public AutoRollConfigViewModelController(ICurveControlService curveControlService, IDynamicConfigurationUpdateService configurationUpdateService, ISchedulerProvider schedulerProvider,  ILoggerFactory loggerFactory)
        {
            _log = loggerFactory.Create(GetType().Name);
            _configurationUpdateService = configurationUpdateService;
            _schedulerProvider = schedulerProvider;

            // Null lists are dropped, and results move to the dispatcher before they write view
            // model properties.
            curveControlService.ConfigurationOnUpdate.Where(config => config is not null).ObserveOn(_schedulerProvider.Dispatcher).Subscribe(OnConfiguration).AddTo(_disposables);
            curveControlService.MonthEndRollStatusOnUpdate.Where(d => d != null).Select(GetLastAutoRollFailed).ObserveOn(_schedulerProvider.Dispatcher).Subscribe(failed =>
            {
                ViewModel.ShowAutoRollFailed = failed;
            }).AddTo(_disposables);
            // An update starts only when neither transaction state is active. The values set by
            // OnConfiguration and OnUpdateConfigError therefore never echo back to the service.
            ViewModel.ObservePropertyChanged(vm => vm.AutoRollOn).Where(_ => !_autoRollConfigUpdate.IsUpdating && !_autoRollConfigRollback.IsUpdating).Subscribe(_ => UpdateAutoRoll()).AddTo(_disposables);
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        ~AutoRollConfigViewModelController()
        {
            Dispose(false);
        }

        private void OnConfiguration(List<DynamicConfiguration> configurations)
        {
            // Takes the first entry whose category is EOM and whose name is AutoRoll, and ignores
            // any later duplicates.
            _autoRollConfiguration = configurations.FirstOrDefault(config => config.CategoryName == PermissionCategory.EOM.ToString() && config.ConfigName == ConfigurationName.AutoRoll.ToString());

            // With no matching entry, the switch keeps its current value and enabled state.
            if (_autoRollConfiguration == null)
            {
                return;
            }

            // Inside this scope the watcher ignores the AutoRollOn change, so loading a value does
            // not send it straight back.
            using (new TransactionContextStateManager(_autoRollConfigUpdate))
            {
                ViewModel.AutoRollSwitchEnabled = true;
                // Only the exact string "Y" turns the switch on. Any other value, such as "N" or
                // "y", turns it off.
                ViewModel.AutoRollOn = _autoRollConfiguration.ConfigValue == "Y";
            }
        }

        private static bool GetLastAutoRollFailed(List<MonthEndRollStatus> rollHistory)
        {
            // Only triggered and failed entries count, sorted by roll month. For example, January
            // failed then February triggered gives false, while January triggered then February
            // failed gives true.
            var filteredHistory = rollHistory.Where(rh => rh.RollStatus == RollStatus.RollTriggered || rh.RollStatus == RollStatus.RollFailed).OrderBy(rh => rh.RollMonth).ToList();

            // An empty history, or one with no triggered or failed roll, shows no failure.
            if (filteredHistory.Count == 0)
            {
                return false;
            }

            return filteredHistory.Last().RollStatus == RollStatus.RollFailed;
        }

        private void UpdateAutoRoll()
        {
            try
            {
                // Blocks a second change while this one runs. OnUpdateConfigComplete or
                // OnUpdateConfigError enables the switch again.
                ViewModel.AutoRollSwitchEnabled = false;
                var update = ViewModel.AutoRollOn ? "Y" : "N";
                _log.Info("Updating Auto Roll Config to " + update);
                // The new entry keeps the loaded entry's Id, category and name, and only the value
                // changes.
                var dynamicConfiguration = new DynamicConfiguration(_autoRollConfiguration!.Id, _autoRollConfiguration.CategoryName, _autoRollConfiguration.ConfigName, update);
                // The update runs on the task pool, and its result comes back to the dispatcher.
                _updateDisposable.Disposable = _configurationUpdateService.Update(dynamicConfiguration, _schedulerProvider.TaskPool).ObserveOn(_schedulerProvider.Dispatcher).Subscribe(_ => OnUpdateConfigComplete(), OnUpdateConfigError);
            }
            catch (Exception ex)
            {
                // An exception thrown while building or starting the update takes the same path as
                // a failed update, so the switch is re-enabled and flipped back.
                OnUpdateConfigError(ex);
            }
        }

        private void OnUpdateConfigComplete()
        {
            _log.Info("Auto Roll Config Update Complete");
            ViewModel.AutoRollSwitchEnabled = true;
            PopupNotificationService.SendPopupNotification("Month End Auto Roll", "Configuration Updated");
        }

        private void OnUpdateConfigError(Exception ex)
        {
                ViewModel.AutoRollSwitchEnabled = true;

                using (new TransactionContextStateManager(_autoRollConfigUpdate))
                {
                    // Restores the value from before the failed change. The update state stops
                    // this rollback from being sent as another update.
                    ViewModel.AutoRollOn = !ViewModel.AutoRollOn;
                    ErrorMessageDialogService.ShowDialog(new ErrorMessageDialogArgs("Failed to Update Auto Roll Settings", ex.Message, true));
                }
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);

            Dispose(true);
        }
        /// <summary>
        /// The finalizer path passes false and only sets the flag. Dispose passes true and also
        /// ends the pending update and all stream subscriptions.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _updateDisposable?.Dispose();
                _disposables.Dispose();
            }

            _disposed = true;
        }
    }
}

/*
 * Drives the spread-multiplier buttons. When a non-null user arrives from the curve control
 * service, its multiplier is copied into the view model. Each increment or decrement snaps the
 * value to a quarter step, moves it within 1.0 to 2.0 and sends it as an admin action. While a
 * send is pending, a busy flag disables both commands; the completion or error callback clears the
 * flag and reports the result through a popup or an error dialog. Disposing ends the user
 * subscription and any pending send.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Microsoft.Extensions.DependencyInjection;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.AdminActions;
using Jalrenor.Gui.Dashboard.ToolBar.SpreadAdjustment.ViewModels;
using Jalrenor.ServiceContracts;

using DataContracts = Jalrenor.DataContracts;

namespace Jalrenor.Gui.Dashboard.ToolBar.SpreadAdjustment.Controllers
{
    public sealed class SpreadAdjustmentViewModelController : ISpreadAdjustmentViewModelController
    {
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly ILogger _log;
        /// <summary>
        /// The range is 1.0 to 2.0 in steps of 0.25, which gives five values: 1.0, 1.25, 1.5, 1.75
        /// and 2.0.
        /// </summary>
        private static readonly decimal MinimumSpreadMultiplier = 1.0m;
        private static readonly decimal MaximumSpreadMultiplier = 2.0m;
        private static readonly decimal IncrementValue = 0.25m;

        // model properties
        private bool _isBusy;

        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        private readonly SerialDisposable _updateDisposable = new SerialDisposable();

        // command state must be seperate from property state
        private bool _canIncrement;
        private bool _canDecrement;

        public ToolBar.SpreadAdjustment.ViewModels.SpreadAdjustmentViewModel ViewModel { get; } = new ToolBar.SpreadAdjustment.ViewModels.SpreadAdjustmentViewModel();

        public SpreadAdjustmentViewModelController(ICurveControlService curveControlService, ISchedulerProvider schedulerProvider, ILoggerFactory loggerFactory)
        {
            _log = loggerFactory.Create(GetType().Name);
            _schedulerProvider = schedulerProvider;

            // assign commands
            ViewModel.IncrementSpreadMultiplierCommand = new Prism.Commands.DelegateCommand(OnIncrementCommand, () => _canIncrement);
            ViewModel.DecrementSpreadMultiplierCommand = new Prism.Commands.DelegateCommand(OnDecrementCommand, () => _canDecrement);

            // Null users are filtered out, so OnCurrentUser reads user fields without a check.
            // Until the first user arrives, both command flags stay false and neither button can
            // run, which keeps UpdateSpreadMultiplier from reading a missing user.
            curveControlService.CurrentUser.Where(u => u != null)
                               .Subscribe(OnCurrentUser)
                               .AddTo(_disposables);
        }

        /// <summary>
        /// These are set as properties, not passed to the constructor, so they stay null until
        /// assigned; the update path and both callbacks use them.
        /// </summary>
        [Inject]
        public ISetSpreadMultiplierActionService SetSpreadMultiplierService { get; set; }

        [Inject]
        public IPopupNotificationService PopupNotificationService { get; set; }

        [Inject]
        public IErrorMessageDialogService ErrorMessageDialogService { get; set; }


        #region Event Handlers
        private void OnCurrentUser(DataContracts.User user)
        {
            ViewModel.SetUser(user);
            // Converted to decimal so the quarter-step arithmetic below is exact; the value is
            // sent back as a double.
            ViewModel.SpreadMultiplier = Convert.ToDecimal(user.SpreadMultiplier);

            UpdateCanExecuteCommands();
        }
      
        /// <summary>
        /// Example: 1.3 becomes 5.2 quarters, which rounds to 5, giving 1.25, and then steps to
        /// 1.5. A midpoint such as 1.125 (4.5 quarters) rounds to the even 4, giving 1.0, and then
        /// steps to 1.25. At 2.0 the value is left as it is but is still sent.
        /// </summary>
        private void OnIncrementCommand()
        {
            // round to nearest step and ensure we end up on a nice number
            var currentMultiplierQuarters = Math.Round(ViewModel.SpreadMultiplier * 4, MidpointRounding.ToEven) / 4;
            if (currentMultiplierQuarters < MaximumSpreadMultiplier)
            {
                ViewModel.SpreadMultiplier = currentMultiplierQuarters + IncrementValue;
            }

            UpdateSpreadMultiplier();
        }

        /// <summary>
        /// Example: 1.9 becomes 7.6 quarters, which rounds to 8, giving 2.0, and then steps to
        /// 1.75. When the snapped value is 1.0 or lower, nothing is written back, and the unchanged
        /// view model value is still sent.
        /// </summary>
        private void OnDecrementCommand()
        {
            // round to nearest step and ensure we end up on a nice number
            var currentMultiplierQuarters = Math.Round(ViewModel.SpreadMultiplier * 4, MidpointRounding.ToEven) / 4;

            if (currentMultiplierQuarters > MinimumSpreadMultiplier)
            {
                ViewModel.SpreadMultiplier = currentMultiplierQuarters - IncrementValue;
            }

            UpdateSpreadMultiplier();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Recomputes the flags that the command predicates read, then raises CanExecuteChanged so
        /// bound buttons query them again. A value already at a limit disables that direction.
        /// </summary>
        private void UpdateCanExecuteCommands()
        {
            _canIncrement = !_isBusy && ViewModel.SpreadMultiplier < MaximumSpreadMultiplier;
            ViewModel.IncrementSpreadMultiplierCommand.RaiseCanExecuteChanged();

            _canDecrement = !_isBusy && ViewModel.SpreadMultiplier > MinimumSpreadMultiplier;
            ViewModel.DecrementSpreadMultiplierCommand.RaiseCanExecuteChanged();
        }

        private void UpdateSpreadMultiplier()
        {
            // Set before the send so UpdateCanExecuteCommands disables both commands until a
            // callback clears the flag.
            _isBusy = true;

            _log.Info($"Updating Spread Multiplier to {ViewModel.SpreadMultiplier}");

            UpdateCanExecuteCommands();

            var setSpreadMultiplier = new DataContracts.AdminActions.SetSpreadMultiplier(ViewModel.User().Id, Convert.ToDouble(ViewModel.SpreadMultiplier));

            // Sent as a one-element list, with the work scheduled on the task pool.
            var actionObservable = SetSpreadMultiplierService.Update(new List<DataContracts.AdminActions.SetSpreadMultiplier> { setSpreadMultiplier }, _schedulerProvider.TaskPool);

            // Assigning to the SerialDisposable disposes any earlier update subscription it held,
            // so only the latest send reports back.
            _updateDisposable.Disposable = actionObservable.Subscribe(OnSetSpreadMultiplierActionCompleted, OnSetSpreadMultiplierError);
        }

        /// <summary>
        /// Busy is cleared first so the final UpdateCanExecuteCommands can enable the commands
        /// again. A clean result gives a popup; a result with warnings gives a dialog showing the
        /// warning text.
        /// </summary>
        private void OnSetSpreadMultiplierActionCompleted(AdminApiActionCompleted actionCompleted)
        {
            _isBusy = false;

            if (!actionCompleted.CompletedWithWarnings)
            {
                _log.Info("Spread Multiplier Updated");
                PopupNotificationService.SendPopupNotification("Spread Multiplier Updated");
            }
            else
            {
                _log.Warn("Spread Multiplier Updated with Warning : " + actionCompleted.WarningMessage);
                var message = new ErrorMessageDialogArgs("Spread Multiplier Update Completed with Warning(s)", actionCompleted.WarningMessage, true);
                ErrorMessageDialogService.ShowDialog(message);
            }

            UpdateCanExecuteCommands();
        }

        /// <summary>
        /// Shows the exception message in a dialog, then clears busy and re-enables the commands,
        /// as the success path does.
        /// </summary>
        private void OnSetSpreadMultiplierError(Exception ex)
        {
            _log.Info("Spread Multiplier Update  Failed : " + ex.Message);

            var message = new ErrorMessageDialogArgs("Spread Multiplier Update Error", ex.Message, true);
            ErrorMessageDialogService.ShowDialog(message);

            _isBusy = false;
            UpdateCanExecuteCommands();
        }


        #endregion

        #region IDisposable Support
        /// <summary>
        /// Guards Dispose so that repeated calls do nothing.
        /// </summary>
        private bool _disposed = false;

        /// <summary>
        /// The finalizer passes false, so it only marks the object disposed and touches no other
        /// managed objects.
        /// </summary>
        [ExcludeFromCodeCoverage]
        ~SpreadAdjustmentViewModelController() => Dispose(false);

        /// <summary>
        /// Suppresses finalization, then disposes the user subscription and the current update
        /// subscription.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                _disposables.Dispose();
                _updateDisposable.Disposable?.Dispose();
            }

            _disposed = true;
        }
        #endregion
    }
}

/*
 * Runs the month-end roll reset from the toolbar button through to completion. The reset button is
 * shown only for admin users. Its command is enabled only while the roll prices status is
 * completed or one of the failed statuses. Pressing the button asks the confirmation service for
 * the prompt, and a confirmation from that service starts the reset through the roll prices update
 * service. Progress, completion and failure are reported to the progress update service. Every
 * incoming stream is observed on the dispatcher because the handlers touch the view model or the
 * command.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Services;
using Jalrenor.ServiceContracts;
using JetBrains.Annotations;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Controllers
{
    [UsedImplicitly]
    internal sealed class MonthEndResetViewModelController : IMonthEndResetViewModelController
    {
        private readonly IMonthEndResetDialogConfirmationService _dialogConfirmationService;
        private readonly IRollPricesUpdateService _rollPricesUpdateService;
        private readonly IMonthEndResetProgressUpdateService _progressUpdateService;
        private readonly ISchedulerProvider _schedulerProvider;

        private readonly ILogger _log;
        /// <summary>
        /// The cached result of the last roll prices status, read by the command's can-execute
        /// check. It stays false, and the command disabled, until the first status arrives.
        /// </summary>
        private bool _canResetMonthEndRoll;

        private bool _disposed;

        /// <summary>
        /// Keeps only the current reset call's subscription. A new reset disposes the previous one,
        /// so an earlier call's result is dropped.
        /// </summary>
        private readonly SerialDisposable _updateDisposable = new();
        private readonly CompositeDisposable _disposables = new();

        public ViewModels.MonthEndResetViewModel ViewModel { get; } = new();

        public MonthEndResetViewModelController(ICurveControlService curveControlService, IRollPricesStatusProvider rollPricesStatusProvider,
            IMonthEndResetDialogConfirmationService dialogConfirmationService, IRollPricesUpdateService rollPricesUpdateService, IMonthEndResetProgressUpdateService progressUpdateService,
            ISchedulerProvider schedulerProvider, ILoggerFactory loggerFactory)
        {
            _log = loggerFactory.Create(GetType().Name);
            _dialogConfirmationService = dialogConfirmationService;
            _rollPricesUpdateService = rollPricesUpdateService;
            _progressUpdateService = progressUpdateService;
            _schedulerProvider = schedulerProvider;

            // Null users are skipped, so the button keeps its last visibility until a non-null
            // user arrives.
            curveControlService.CurrentUser.Where(user => user != null).ObserveOn(_schedulerProvider.Dispatcher).Subscribe(OnCurrentUser).AddTo(_disposables);
            // The reset starts from a confirmation event, not from the button itself. The button
            // only asks for the prompt.
            _dialogConfirmationService.ConfirmReset.ObserveOn(_schedulerProvider.Dispatcher).Subscribe(_ => OnDialogConfirmMonthEndRollReset()).AddTo(_disposables);

            // The can-execute check reads the cached flag instead of the status stream, so it
            // returns at once.
            ViewModel.MonthEndResetCommand = new DelegateCommand(OnMonthEndRollResetCommand, () => _canResetMonthEndRoll);
            rollPricesStatusProvider.RollPricesStatus.ObserveOn(_schedulerProvider.Dispatcher).Subscribe(OnRollPriceStatus).AddTo(_disposables);
        }

        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        ~MonthEndResetViewModelController()
        {
            Dispose(false);
        }

        private void OnCurrentUser(User user)
        {
            ViewModel.ShowMonthEndResetButton = user.IsAdmin;
        }

        private void OnRollPriceStatus(MonthEndRollPricesStatus monthEndRollPricesStatus)
        {
            // Only a completed or failed roll can be reset; any other status disables the reset.
            _canResetMonthEndRoll = monthEndRollPricesStatus.In(MonthEndRollPricesStatus.ManualRollFailed, MonthEndRollPricesStatus.AutoRollFailed, MonthEndRollPricesStatus.Completed);

            // Bound controls query the can-execute check again only after this is raised, so the
            // flag must be set before the call.
            ViewModel.MonthEndResetCommand.RaiseCanExecuteChanged();
        }

        private void OnMonthEndRollResetCommand()
        {
            _dialogConfirmationService.SetShowDialog();
        }

        private void OnDialogConfirmMonthEndRollReset()
        {
            try
            {
                // In-progress is reported before the call starts. The progress dialog therefore
                // opens even when starting the call throws and the reset fails at once.
                _progressUpdateService.SetInProgress();
                _log.Info("Month End - Resetting Month End Roll..");
                // The call runs on the task pool. Its completion or error returns to the
                // dispatcher before the progress service is told.
                _updateDisposable.Disposable = _rollPricesUpdateService.UpdateMonthEndRoll(_schedulerProvider.TaskPool, true).ObserveOn(_schedulerProvider.Dispatcher).Subscribe(_ => OnUpdateMonthEndRollResetComplete(),
                    OnUpdateMonthEndRollResetError);
            }
            catch (Exception ex)
            {
                // An exception thrown while starting the call is reported as failed, just like an
                // error from the stream.
                OnUpdateMonthEndRollResetError(ex);
            }
        }

        private void OnUpdateMonthEndRollResetComplete()
        {
            _log.Info("Jalrenor Month End Roll Reset Completed");
            _progressUpdateService.SetCompleted();
        }

        private void OnUpdateMonthEndRollResetError(Exception ex)
        {
            _log.Info($"Jalrenor Month End Roll Reset Failed : {ex.Message}");
            _progressUpdateService.SetFailed();
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);

            Dispose(true);
        }
        /// <summary>
        /// Disposing the pending reset subscription drops its result, so no completed or failed
        /// report follows disposal.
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

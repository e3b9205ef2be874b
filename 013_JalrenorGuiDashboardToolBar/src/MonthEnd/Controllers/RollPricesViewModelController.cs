/*
 * Controls the month-end roll of price curves from the toolbar. Roll status is combined with an
 * auto-roll flag read from configuration updates. Each pair, handled on the dispatcher, sets
 * whether the roll command can run and which last-roll or validation message is shown. Running the
 * command disables it and asks the confirmation service for a dialog. That service's confirm
 * signal starts the roll update on the task pool and reports progress through the progress
 * service, while its cancel signal re-enables the command.
 */
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Services;
using Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.ViewModels;
using Jalrenor.ServiceContracts;
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Text;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Configuration;

namespace Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Controllers
{
    /// <summary>
    /// Drives the month-end roll button and the last-roll and validation text. The command is
    /// enabled only while the status is NotRolled and auto-roll is off.
    /// </summary>
    internal sealed class RollPricesViewModelController : IRollPricesViewModelController
    {
        private readonly IRollPricesDialogConfirmationService _dialogConfirmationService;
        private readonly IRollPricesUpdateService _rollPricesUpdateService;
        private readonly IRollPricesStatusProvider _rollPricesStatusProvider;
        private readonly IRollPricesProgressUpdateService _progressUpdateService;

        private readonly ISchedulerProvider _schedulerProvider;
        /// <summary>
        /// Holds the subscription to the current roll update; assigning a new one disposes the
        /// previous subscription.
        /// </summary>
        private readonly SerialDisposable _updateDisposable = new SerialDisposable();
        private readonly CompositeDisposable _disposables = new CompositeDisposable();

        private readonly ILogger _log;
        /// <summary>
        /// Backs the command's can-execute check. It changes only through
        /// UpdateCanExecuteMonthEndRoll, so each change is followed by a requery.
        /// </summary>
        private bool _canMonthEndRoll;

        private bool _disposed;
        public RollPricesViewModel ViewModel { get; } = new RollPricesViewModel();

        public RollPricesViewModelController(
            ICurveControlService curveControlService,
            IRollPricesDialogConfirmationService dialogConfirmationService,
            IRollPricesUpdateService rollPricesUpdateService,
            IRollPricesStatusProvider rollPricesStatusProvider,
            IRollPricesProgressUpdateService progressUpdateService,
            ISchedulerProvider schedulerProvider,
            ILoggerFactory loggerFactory)
        {
            _log = loggerFactory.Create(GetType().Name);
            _dialogConfirmationService = dialogConfirmationService;
            _rollPricesUpdateService = rollPricesUpdateService;
            _rollPricesStatusProvider = rollPricesStatusProvider;
            _progressUpdateService = progressUpdateService;
            _schedulerProvider = schedulerProvider;

            // The predicate reads _canMonthEndRoll, which starts false, so the command stays
            // disabled until the first status and auto-roll pair arrives.
            ViewModel.MonthEndRollCommand = new DelegateCommand(OnMonthEndRollCommand, () => _canMonthEndRoll);

            // Null configuration snapshots are ignored, and each other snapshot becomes a true or
            // false auto-roll flag.
            var autoRoll = curveControlService.ConfigurationOnUpdate.Where(config => config != null)
                .Select(GetIsAutoRollEnabled);

            // CombineLatest emits only after both the status and the auto-roll flag have produced
            // a value. After that it emits whenever either changes, pairing the newest of each.
            _rollPricesStatusProvider.RollPricesStatus.CombineLatest(autoRoll, (s, a) => new
                {
                    Status = s,
                    AutoRoll = a,
                })
                .ObserveOn(_schedulerProvider.Dispatcher)
                .Subscribe(o => OnRollPricesStatus(o.Status, o.AutoRoll))
                .AddTo(_disposables);

            // Confirm and cancel are also observed on the dispatcher, so they run on the same
            // scheduler as the status updates that touch the same command flag.
            dialogConfirmationService.ConfirmRollPrices.ObserveOn(_schedulerProvider.Dispatcher)
                .Subscribe(_ => OnDialogConfirmMonthEndRoll())
                .AddTo(_disposables);

            dialogConfirmationService.CancelRollPrices.ObserveOn(_schedulerProvider.Dispatcher)
                .Subscribe(_ => OnDialogCancelMonthEndRoll())
                .AddTo(_disposables);
        }

        [ExcludeFromCodeCoverage]
        ~RollPricesViewModelController()
        {
            Dispose(false);
        }

        private void OnMonthEndRollCommand()
        {
            // Disabled first so a second click cannot request another dialog. Cancel re-enables
            // it; after confirming, only a later NotRolled status does.
            UpdateCanExecuteMonthEndRoll(false);
            _dialogConfirmationService.SetShowDialog();
        }

        private void OnRollPricesStatus(MonthEndRollPricesStatus rollPricesStatus, bool isAutoRoll)
        {
            // NotRolled with auto-roll off enables the command; NotRolled with auto-roll on, or
            // any other status, disables it.
            var canRoll = rollPricesStatus == MonthEndRollPricesStatus.NotRolled && !isAutoRoll;
            UpdateCanExecuteMonthEndRoll(canRoll);

            // Everything is cleared first so only the current status shows. Statuses with no
            // branch below, such as NotRolled, show nothing.
            ViewModel.ShowLastRollCompleted = false;
            ViewModel.ShowLastRollFailed = false;
            ViewModel.ShowValidationFailed = false;
            ViewModel.LastRollText = null;
            ViewModel.ValidationText = null;

            if (rollPricesStatus == MonthEndRollPricesStatus.Completed)
            {
                // A completed roll shows the timestamp text of the latest roll record.
                ViewModel.ShowLastRollCompleted = true;
                ViewModel.LastRollText = GetLastRollText();
                return;
            }

            // A failed manual or automatic roll is shown as a failed roll.
            if (rollPricesStatus.In(MonthEndRollPricesStatus.ManualRollFailed, MonthEndRollPricesStatus.AutoRollFailed))
            {
                ViewModel.ShowLastRollFailed = true;
                ViewModel.LastRollText = GetLastRollText();
                return;
            }

            // A validation failure shows the error lists instead of last-roll text.
            if (rollPricesStatus == MonthEndRollPricesStatus.ValidationFailed)
            {
                ViewModel.ShowValidationFailed = true;
                ViewModel.ValidationText = GetValidationFailedText();
            }
        }

        private string GetValidationFailedText()
        {
            // Builds up to two sections, flat-price errors first and curve-length errors second,
            // each a heading followed by one curve per line. The result is empty when neither list
            // has entries.
            var sb = new StringBuilder();


            var flatPriceValidationErrors = _rollPricesStatusProvider.GetFlatPriceValidationErrors();

            if (flatPriceValidationErrors.Any())
            {
                sb.AppendLine("The following flat price curves have more than 1 override :");

                flatPriceValidationErrors.ForEach(curve =>
                {
                    sb.AppendLine(curve);
                });
            }

            var curveLengthValidationErrors = _rollPricesStatusProvider.GetCurveLengthValidationErrors();

            // With no curve-length errors the text holds only the flat-price section, or nothing
            // at all.
            if (!curveLengthValidationErrors.Any())
            {
                return sb.ToString();
            }

            // The blank separator line is added only when a flat-price section was already
            // written.
            if (sb.Length > 0)
            {
                sb.AppendLine();
            }

            sb.AppendLine("The following manual curves have 3 or less overrides :");

            curveLengthValidationErrors.ForEach(curve =>
            {
                sb.AppendLine(curve);
            });

            return sb.ToString();
        }
        private void OnDialogConfirmMonthEndRoll()
        {
            try
            {
                // The progress service is marked as in progress before the update is requested.
                _progressUpdateService.SetInProgress();
                _log.Info("Month End - Rolling Price Curves..");
                // Assigning to the serial disposable disposes any earlier roll subscription. The
                // update is scheduled on the task pool, and its results and errors are observed on
                // the dispatcher.
                _updateDisposable.Disposable =
                    _rollPricesUpdateService.UpdateMonthEndRoll(_schedulerProvider.TaskPool, false)
                        .ObserveOn(_schedulerProvider.Dispatcher)
                        .Subscribe(_ => OnUpdateMonthEndRollComplete(), OnUpdateMonthEndRollError);
            }
            catch (Exception ex)
            {
                // A failure thrown while setting up the update, rather than reported through the
                // observable, is handled the same way as an update error.
                OnUpdateMonthEndRollError(ex);
            }
        }

        private void OnDialogCancelMonthEndRoll()
        {
            // Cancel re-enables the command at once, without waiting for a new status.
            UpdateCanExecuteMonthEndRoll(true);
        }

        private void OnUpdateMonthEndRollComplete()
        {
            // Completion only logs and updates the progress service; the command and the message
            // text change only through OnRollPricesStatus.
            _log.Info("Month End Roll Completed");
            _progressUpdateService.SetCompleted();
        }

        private void OnUpdateMonthEndRollError(Exception ex)
        {
            // Failures are logged at Info level with only the exception message.
            _log.Info("Jalrenor Month End Roll  Failed : " + ex.Message);
            _progressUpdateService.SetFailed();
        }

        private string GetLastRollText()
        {
            var rollStatus = _rollPricesStatusProvider.GetLatestMonthEndRollStatus();
            // When there is no roll record, the text is empty rather than a timestamp.
            if (rollStatus == null)
            {
                return string.Empty;
            }

            // An AutoRoll record reads "Auto Roll on" and any other status reads "Rolled on", each
            // followed by the day, the abbreviated month name, a four-digit year and a 24-hour
            // time.
            return rollStatus.RollStatus == RollStatus.AutoRoll
                ? $"Auto Roll on {rollStatus.LastUpdated:dd-MMM-yyyy HH:mm:ss}"
                : $"Rolled on {rollStatus.LastUpdated:dd-MMM-yyyy HH:mm:ss}";
        }
        private void UpdateCanExecuteMonthEndRoll(bool value)
        {
            _canMonthEndRoll = value;
            // The requery lets a bound button pick up the new state immediately.
            ViewModel.MonthEndRollCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Auto-roll is on only when the first entry with category EOM and name AutoRoll has
        /// value "Y" in either case. If there is no such entry, auto-roll is off.
        /// </summary>
        private static bool GetIsAutoRollEnabled(IEnumerable<DynamicConfiguration> configurations)
        {
            // Category and name are compared as exact strings against the enum member names, and
            // only the first matching entry counts.
            var autoRollConfiguration = configurations
                .FirstOrDefault(c => c.CategoryName == PermissionCategory.EOM.ToString() &&
                                 c.ConfigName == ConfigurationName.AutoRoll.ToString());

            return autoRollConfiguration != null && autoRollConfiguration.ConfigValue.ToUpper() == "Y";
        }

        #region IDisposable Support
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
                // The current roll subscription is disposed together with the status and dialog
                // subscriptions, so a roll still in progress is no longer observed.
                _updateDisposable?.Dispose();
                _disposables.Dispose();
            }

            _disposed = true;
        }

        #endregion

    }
}

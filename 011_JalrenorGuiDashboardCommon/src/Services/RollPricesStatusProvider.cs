/*
 * Works out the month-end roll status for the current roll month and publishes it through a
 * replaying subject that starts as NotRolled. Two feeds write to that subject. A push feed
 * recomputes whenever roll history, manual curve definitions or configuration change, and a
 * 60-second timer recomputes from snapshots of the same data. Both feeds call
 * GetMonthEndRollPricesStatus, which also records the month's roll entry and the validation error
 * lists returned by the public getters. An error in either feed publishes WindowClosed and ends
 * that feed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Configuration;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Dashboard.Common.Services.CurveValidation;
using Jalrenor.ServiceContracts.MonthEndRoll;
using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.Dashboard.Common.Services
{
    public sealed class RollPricesStatusProvider : IRollPricesStatusProvider
    {
        private readonly ICurveControlService _curveControlService;
        private readonly IMonthEndRollValidationService _monthEndRollValidationService;
        private readonly ICurveValidationRulesService _validationRules;
        private readonly ICurrentBusinessDateProvider _currentBusinessDateProvider;

        /// <summary>
        /// These lists are emptied at the start of each evaluation and replaced by the rule
        /// service's results when validation runs.
        /// </summary>
        private List<string> _flatPriceValidationErrors = new List<string>();
        private List<string> _curveLengthValidationErrors = new List<string>();
        private MonthEndRollStatus _latestMonthEndRollStatus;
        /// <summary>
        /// Starts as NotRolled, so subscribers get a value before either feed has produced one.
        /// </summary>
        private readonly BehaviorSubject<MonthEndRollPricesStatus> _rollPriceStatus = new BehaviorSubject<MonthEndRollPricesStatus>(MonthEndRollPricesStatus.NotRolled);
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        private bool _disposed;

        public RollPricesStatusProvider(
            ICurveControlService curveControlService,
            IMonthEndRollValidationService monthEndRollValidationService,
            ICurveValidationRulesService validationRules,
            ICurrentBusinessDateProvider currentBusinessDateProvider,
            ISchedulerProvider schedulerProvider,
            ILoggerFactory loggerFactory)
        {
            var log = loggerFactory.Create(GetType().Name);
            _curveControlService = curveControlService;
            _monthEndRollValidationService = monthEndRollValidationService;
            _validationRules = validationRules;
            _currentBusinessDateProvider = currentBusinessDateProvider;

            var editorManualCurveDefinitions = _curveControlService.ManualCurveDefinitions.Where(mcd => mcd != null);
            var monthEndRollItems = _curveControlService.MonthEndRollStatusOnUpdate.Where(d => d != null);
            // A configuration with no usable roll window maps to null rather than being filtered
            // out, so the status is still computed using the overload without a window.
            var rollWindow = _curveControlService.ConfigurationOnUpdate.Where(c => c != null).Select(GetRollWindowFromConfig);

            // CombineLatest waits until all three sources have emitted a non-null value; after
            // that, a change in any one of them recomputes the status. DistinctUntilChanged comes
            // after the logging, so every computed status is logged but only changes are
            // published.
            monthEndRollItems.CombineLatest(editorManualCurveDefinitions, rollWindow, GetMonthEndRollPricesStatus)
                .Do(status => { log.Info($"RollStatusProvider GetMonthEndRollPricesStatus() => {status}"); })
                .DistinctUntilChanged()
                .SubscribeWithEx(status =>
                {
                    log.Info($"Roll History Update - Publishing Roll Status {status}");
                    _rollPriceStatus.OnNext(status);
                }, ex =>
                {
                    // An Rx error ends this subscription, so after publishing WindowClosed the
                    // push feed stops recomputing.
                    log.Info("RollPriceStatus Exception : " + ex.Message);
                    _rollPriceStatus.OnNext(MonthEndRollPricesStatus.WindowClosed);
                }).AddTo(_disposables);

            // The timer catches changes that depend only on the current business date, without
            // waiting for a data update. Only WindowClosed, Completed, NotRolled and
            // ValidationFailed pass the filter, so the failure states and Rolling come only from
            // the push feed.
            Observable.Interval(TimeSpan.FromSeconds(60), schedulerProvider.TaskPool)
               .Select(_ => GetMonthEndRollPriceStatusOnInterval())
               .Where(status => status == MonthEndRollPricesStatus.WindowClosed || status == MonthEndRollPricesStatus.Completed || status == MonthEndRollPricesStatus.NotRolled || status == MonthEndRollPricesStatus.ValidationFailed)
               .DistinctUntilChanged()
               .SubscribeWithEx(status =>
               {
                  log.Info($"Roll Window change detected - Publishing Roll Status  {status}");
                  _rollPriceStatus.OnNext(status);
               }, ex =>
               {
                  log.Info("RollPriceStatus Exception : " + ex.Message);
                  _rollPriceStatus.OnNext(MonthEndRollPricesStatus.WindowClosed);
               }).AddTo(_disposables);
        }

        [ExcludeFromCodeCoverage]
        ~RollPricesStatusProvider()
        {
            Dispose(false);
        }

        public IObservable<MonthEndRollPricesStatus> RollPricesStatus
        {
            get { return _rollPriceStatus.AsObservable(); }
        }

        public MonthEndRollStatus GetLatestMonthEndRollStatus()
        {
            // Holds the entry recorded by the last evaluation, and is null before the first one.
            return _latestMonthEndRollStatus;
        }

        public List<string> GetFlatPriceValidationErrors()
        {
            return _flatPriceValidationErrors;
        }

        public List<string> GetCurveLengthValidationErrors()
        {
            return _curveLengthValidationErrors;
        }

        private MonthEndRollPricesStatus GetMonthEndRollPriceStatusOnInterval()
        {
            var rollWindow = GetRollWindowFromConfig(_curveControlService.GetConfigurationSnapshot());
            var rollHistoryItems = _curveControlService.GetMonthEndRollStatusSnapshot().ToList();
            var curveDefinitions = _curveControlService.GetManualCurveDefinitionsSnapshot().ToList();
            return GetMonthEndRollPricesStatus(rollHistoryItems, curveDefinitions, rollWindow);
        }

        private MonthEndRollPricesStatus GetMonthEndRollPricesStatus(List<MonthEndRollStatus> historyItems, IList<ManualCurveDefinition<MonthlyTenor>> manualCurveDefinitions, int? rollWindow)
        {
            _flatPriceValidationErrors.Clear();
            _curveLengthValidationErrors.Clear();
            var currentRollMonth = _monthEndRollValidationService.GetCurrentRollMonth(_currentBusinessDateProvider.CurrentDate);
            // SingleOrDefault throws if two history items share the roll month, and that exception
            // reaches the feed's error handler. With no matching item, a NotStarted placeholder
            // dated DateTime.MinValue is used, and it falls into the default branch.
            var currentRollMonthStatus = historyItems.SingleOrDefault(x => x.RollMonth == currentRollMonth)
                ?? new MonthEndRollStatus(currentRollMonth, RollStatus.NotStarted, DateTime.MinValue);
            _latestMonthEndRollStatus = currentRollMonthStatus;

            // Completed, failed or in-progress rolls map directly without validation; every other
            // status goes on to the roll window check.
            switch (currentRollMonthStatus.RollStatus)
            {
                case RollStatus.AutoRollFailed:
                    return MonthEndRollPricesStatus.AutoRollFailed;
                case RollStatus.Complete:
                    return MonthEndRollPricesStatus.Completed;
                case RollStatus.ManualRollFailed:
                    return MonthEndRollPricesStatus.ManualRollFailed;
                case RollStatus.ManualRolling:
                    return MonthEndRollPricesStatus.Rolling;
                default:
                    {
                        var canMonthEndRoll = rollWindow.HasValue ? _monthEndRollValidationService.CanMonthEndRoll(currentRollMonth, currentRollMonthStatus.RollStatus, _currentBusinessDateProvider.CurrentDate, rollWindow.Value)
                                              : _monthEndRollValidationService.CanMonthEndRoll(currentRollMonth, currentRollMonthStatus.RollStatus, _currentBusinessDateProvider.CurrentDate);
                        if (!canMonthEndRoll)
                        {
                            return MonthEndRollPricesStatus.WindowClosed;
                        }

                        // Validation runs only when the window is open, so every other outcome
                        // leaves both error lists empty from the Clear above.
                        Validate(manualCurveDefinitions);

                        if (_flatPriceValidationErrors.Count != 0 || _curveLengthValidationErrors.Count != 0)
                        {
                            return MonthEndRollPricesStatus.ValidationFailed;
                        }

                        return MonthEndRollPricesStatus.NotRolled;
                    }
            }
        }

        /// <summary>
        /// Takes the first configuration whose category and name equal the CurveAdministration and
        /// RollWindow names. A value of "5" yields 5, while a missing entry or a non-integer value
        /// yields null.
        /// </summary>
        private static int? GetRollWindowFromConfig(IEnumerable<DynamicConfiguration> configurations)
        {
            var rollWindowConfig = configurations.FirstOrDefault(c =>
                c.CategoryName == PermissionCategory.CurveAdministration.ToString() &&
                c.ConfigName == ConfigurationName.RollWindow.ToString());
            if (rollWindowConfig==null)
                return null;
            int rollWindow;
            return int.TryParse(rollWindowConfig.ConfigValue, out rollWindow) ? rollWindow : (int?) null;
        }

        private void Validate(IList<ManualCurveDefinition<MonthlyTenor>> manualCurveDefinitions)
        {
            // One non-empty list is enough for the caller to report ValidationFailed.
            _flatPriceValidationErrors = _validationRules.ValidateFlatPriceCurves(manualCurveDefinitions);
            _curveLengthValidationErrors = _validationRules.ValidateManualCurves(manualCurveDefinitions);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (_disposed) return;

            if (disposing)
            {
                _disposables.Dispose();
            }

            _disposed = true;
        }
    }
}

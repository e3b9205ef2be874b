/*
 * Turns each roll status update from the curve control service into the status of the current roll
 * month and publishes a status only when it changes from not Complete to Complete. The roll month
 * is worked out again from the current business date on every update. Subscribers see transitions
 * only from the time they subscribe.
 */
using Jalrenor.DataContracts;
using Jalrenor.ServiceContracts;
using Jalrenor.ServiceContracts.MonthEndRoll;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Jalrenor.Gui.PriceGrid.Services.MonthEnd
{
    internal sealed class MonthEndRollCompletedService : IMonthEndRollCompletedService, IDisposable
    {
        private readonly Subject<MonthEndRollStatus> _completed;
        private readonly IDisposable _disposable;
        private readonly ILogger _log;
        private bool _disposed;

        /// <summary>
        /// Watches the roll status of the current roll month (NotStarted while it has none) and
        /// publishes it when it turns Complete.
        /// </summary>
        public MonthEndRollCompletedService(
            ICurveControlService curveControlService,
            ICurrentBusinessDateProvider currentBusinessDateProvider,
            IMonthEndRollValidationService monthEndRollValidationService,
            ILoggerFactory loggerFactory)
        {
            _log = loggerFactory.Create(GetType().Name);
            _completed = new Subject<MonthEndRollStatus>();
            // Buffer(2, 1) yields overlapping pairs of consecutive statuses. NotStarted,
            // InProgress, Complete, Complete publishes once, at the InProgress to Complete pair. A
            // Complete as the very first update is never published. The Count check drops the
            // one-item buffer that Buffer emits when the source ends.
            _disposable = curveControlService.MonthEndRollStatusOnUpdate
                .Select(statusList =>
                {
                    var rollMonth = monthEndRollValidationService.GetCurrentRollMonth(currentBusinessDateProvider.CurrentDate);
                    // A month with no entry in the list is treated as NotStarted, so a later
                    // Complete for it still counts as a change.
                    return GetCurrentMonthRollStatus(rollMonth, statusList) ?? new MonthEndRollStatus(rollMonth, RollStatus.NotStarted, DateTime.MinValue);
                })
                .Buffer(2, 1)
                .Where(pair => pair.Count == 2 && pair[0].RollStatus != RollStatus.Complete && pair[1].RollStatus == RollStatus.Complete)
                .Subscribe(pair => _completed.OnNext(pair[1]));
        }

        [ExcludeFromCodeCoverage]
        ~MonthEndRollCompletedService()
        {
            Dispose(false);
        }
        public IObservable<MonthEndRollStatus> Completed => _completed.AsObservable();

        private MonthEndRollStatus GetCurrentMonthRollStatus(DateOnly rollMonth, IList<MonthEndRollStatus> statusList)
        {
            // Returns the first entry for the month, or null when there is none, and logs the
            // lookup each time.
            var status = statusList.FirstOrDefault(x => x.RollMonth == rollMonth);
            _log.Info($"Roll Month [{rollMonth.Month}] , RollStatus [{status}]");
            return status;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (_disposed) { return; }
            if (disposing) { _disposable.Dispose(); }
            _disposed = true;
        }
    }
}

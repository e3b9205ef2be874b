/*
 * Collects price cell updates from any thread and applies them in batches on the dispatcher
 * scheduler. Producers add cell lists to a queue under a lock. A 250 ms interval, started by
 * Start, takes the whole queue on each tick and pushes each queued cell's live price and
 * change-on-close to the update service. Stop ends the timer. One-shot flags log each performance
 * milestone the first time it happens.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;

using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.ServiceContracts;

using Microsoft.Extensions.DependencyInjection;

namespace Jalrenor.Gui.PriceGrid.Services.GridUpdate
{
    internal class PriceGridUpdateDispatcher : IPriceGridUpdateDispatcher, IDisposable
    {
        /// <summary>
        /// Pending cell lists, guarded by _synch. The same list can be queued several times between
        /// ticks, and every copy is applied.
        /// </summary>
        private readonly List<IReadOnlyList<PriceCellViewModel>> _priceUpdates = [];
        /// <summary>
        /// Assigning a new timer disposes the previous one, so calling Start twice still leaves
        /// only one interval running.
        /// </summary>
        private readonly SerialDisposable _timer = new SerialDisposable();
        private readonly object _synch = new object();
        private readonly ILivePriceCellUpdateService _priceCellUpdateService;
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly ILogger _log;
        private bool _dispatcherStarted;
        private bool _firstActionScheduled;
        private bool _firstActionsInvoked;
        private bool _disposed;

        public PriceGridUpdateDispatcher(ILivePriceCellUpdateService priceCellUpdateService, ISchedulerProvider schedulerProvider, ILoggerFactory loggerFactory)
        {
            _priceCellUpdateService = priceCellUpdateService;
            _schedulerProvider = schedulerProvider;
            _log = loggerFactory.Create(GetType().Name);
        }

        /// <summary>
        /// This property is injected and then dereferenced with !, so it must be set before the
        /// first SchedulePriceCellUpdates call or timer tick.
        /// </summary>
        [Inject]
        public IPerformanceLogger? PerformanceLogger { get; set; }

        public void Start()
        {
            lock (_synch)
            {
                _priceUpdates.Clear();
            }

            // The interval ticks on the task pool, and ObserveOn moves each tick to the dispatcher
            // scheduler, so OnTimer and the cell updates run there.
            _timer.Disposable = Observable
                .Interval(TimeSpan.FromMilliseconds(250), _schedulerProvider.TaskPool)
                .ObserveOn(_schedulerProvider.Dispatcher)
                .Subscribe(_ => OnTimer());
        }

        public void SchedulePriceCellUpdates(IReadOnlyList<PriceCellViewModel> priceCells)
        {
            lock (_synch)
            {
                if (!_firstActionScheduled)
                {
                    PerformanceLogger!.Log(_log, GetType().Name, "First Item Scheduled");
                    _firstActionScheduled = true;
                }

                _priceUpdates.Add(priceCells);
            }
        }

        public void Stop()
        {
            _timer.Disposable?.Dispose();
        }

        private void OnTimer()
        {
            // Catching here keeps an exception in one tick from ending the interval subscription.
            // The failed batch is lost, because the queue was already cleared.
            try
            {
                if (!_dispatcherStarted)
                {
                    PerformanceLogger!.DispatcherStarted();
                    _dispatcherStarted = true;
                }

                IReadOnlyList<PriceCellViewModel>[] batch = GetUpdatesUnderSynch();
                if (batch.Length == 0)
                {
                    return;
                }

                UpdatePriceCells(batch);
            }
            catch (Exception e)
            {
                _log.Error($"Error processing Dispatcher Update - {e.Message}");
            }
        }

        private void UpdatePriceCells(IReadOnlyCollection<IReadOnlyList<PriceCellViewModel>> updates)
        {
            if (!_firstActionsInvoked)
            {
                PerformanceLogger!.Log(_log, GetType().Name, $"Processing First Batch of Price Curve Updates : [{updates.Count}]");
                _firstActionsInvoked = true;
            }

            foreach (var update in updates)
            {
                foreach (PriceCellViewModel priceCell in update)
                {
                    _priceCellUpdateService.UpdatePriceCell(priceCell.LivePrice, priceCell.ChangeOnClose);
                }
            }
        }

        private IReadOnlyList<PriceCellViewModel>[] GetUpdatesUnderSynch()
        {
            // The queue is copied and cleared under the lock and applied outside it, so producers
            // are not blocked while cells update.
            lock (_synch)
            {
                IReadOnlyList<PriceCellViewModel>[] batch = _priceUpdates.ToArray();
                _priceUpdates.Clear();
                return batch;
            }
        }

        #region Dispose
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
                _timer?.Dispose();
            }
            _disposed = true;
        }
        #endregion Dispose
    }
}

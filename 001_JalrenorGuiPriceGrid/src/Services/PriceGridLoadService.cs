/*
 * Decides when the price grid should load or reload, and publishes each load with a reason and the
 * user markets to show. Initialize waits for the first Connected or FailedStartup run state. A
 * failed startup publishes an empty list and completes the stream. Otherwise the first
 * MarketsLoaded filter update gives the initial load. That load then subscribes to month-end
 * rolls, later reconnects and further filter changes. Most handlers run on the task pool and share
 * one lock object. All subscriptions are held in one disposable set.
 */
namespace Jalrenor.Gui.PriceGrid.Services
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;
    using Jalrenor.Gui.Common.Extensions;
    using Jalrenor.Gui.Common.Services;
    using Jalrenor.Gui.Dashboard.Common.Services.Connection;
    using Jalrenor.Gui.Markets.Common.Models;
    using Jalrenor.Gui.Markets.Common.Services.Filter;
    using Jalrenor.Gui.PriceGrid.Services.MonthEnd;
    using Jalrenor.ServiceContracts;

    internal sealed class PriceGridLoadService : IPriceGridLoadService
    {
        private readonly IConnectionRunStateMonitor _connectionRunStateMonitor;
        private readonly IMonthEndRollCompletedService _monthEndRollCompletedService;
        private readonly ISchedulerProvider _schedulerProvider;
        private readonly ILogger _log;

        /// <summary>
        /// Seeded with an empty list and NotSet, so a subscriber gets that value at once, before
        /// any real load.
        /// </summary>
        private readonly BehaviorSubject<PriceGridLoadArgs> _loadGrid = new BehaviorSubject<PriceGridLoadArgs>(new PriceGridLoadArgs(new List<UserMarket>(), PriceGridLoadReason.NotSet));
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        /// <summary>
        /// Passed to every SubscribeSynch call so those handlers share one lock object.
        /// </summary>
        private readonly object _synch = new object();

        /// <summary>
        /// Holds the last published markets. Publish reuses it when it is given no list, as for
        /// month-end rolls and reconnects.
        /// </summary>
        private IList<UserMarket> _userMarkets;
        private int _pageNumber;
        private bool _disposed;

        public PriceGridLoadService(
            IConnectionRunStateMonitor connectionRunStateMonitor,
            IMonthEndRollCompletedService monthEndRollCompletedService,
            ISchedulerProvider schedulerProvider,
            ILoggerFactory loggerFactory)
        {
            _log = loggerFactory.Create(GetType().Name);
            _connectionRunStateMonitor = connectionRunStateMonitor;
            _monthEndRollCompletedService = monthEndRollCompletedService;
            _schedulerProvider = schedulerProvider;
        }

        [ExcludeFromCodeCoverage]
        ~PriceGridLoadService()
        {
            Dispose(false);
        }

        /// <summary>
        /// A late subscriber gets the latest load at once, because the subject keeps it.
        /// </summary>
        public IObservable<PriceGridLoadArgs> LoadGrid => _loadGrid.AsObservable();

        /// <summary>
        /// Nothing loads until the first Connected or FailedStartup run state arrives. Take(1) means
        /// later run states never restart this startup path.
        /// </summary>
        public void Initialize(IObservable<UserMarketsFilterArgs> filter, int pageNumber)
        {
            _pageNumber = pageNumber;

            _connectionRunStateMonitor.RunState
                .Where(runState => runState is SystemRunConnectState.Connected or SystemRunConnectState.FailedStartup)
                .Take(1)
                .ObserveOn(_schedulerProvider.TaskPool)
                .SubscribeSynch(_synch, runState => OnInitialConnectionRunState(runState, filter))
                .AddTo(_disposables);
        }

        private void OnInitialConnectionRunState(SystemRunConnectState runConnectState, IObservable<UserMarketsFilterArgs> filter)
        {
            _log.Info($"OnConnectionRunState : [{_pageNumber}] [{runConnectState}]");

            // After OnCompleted the subject ignores any later OnNext, so no other load can follow
            // a failed startup.
            if (runConnectState is SystemRunConnectState.FailedStartup)
            {
                _loadGrid.OnNext(new PriceGridLoadArgs(new List<UserMarket>(), PriceGridLoadReason.FailedStartup));
                _loadGrid.OnCompleted();
                return;
            }

            // Only the first MarketsLoaded filter update counts as the initial load. Other updates
            // that arrive before it are dropped.
            filter
                .Where(args => args.Reason == UserMarketsFilterUpdateReason.MarketsLoaded)
                .Take(1)
                .ObserveOn(_schedulerProvider.TaskPool)
                .SubscribeSynch(_synch, args => OnMarketsLoaded(args.UserMarkets, filter))
                .AddTo(_disposables);
        }

        private void OnMarketsLoaded(IList<UserMarket> userMarkets, IObservable<UserMarketsFilterArgs> filter)
        {
            _userMarkets = userMarkets;

            Publish(PriceGridLoadReason.FilterLoaded, _userMarkets);

            // Republishes the stored markets with reason MonthEndRoll each time a roll completes.
            _monthEndRollCompletedService.Completed
                .ObserveOn(_schedulerProvider.TaskPool)
                .SubscribeSynch(_synch, _ => Publish(PriceGridLoadReason.MonthEndRoll))
                .AddTo(_disposables);

            // Skip(1) drops the first state this subscription receives. Only later Reconnected
            // states publish Reconnected.
            _connectionRunStateMonitor.RunState
                .Skip(1)
                .Where(runState => runState == SystemRunConnectState.Reconnected)
                .Subscribe(_ => Publish(PriceGridLoadReason.Reconnected))
                .AddTo(_disposables);

            // After the initial load, only non-MarketsLoaded filter updates trigger a reload. Later
            // MarketsLoaded updates are not republished here.
            filter
                .Where(args => args.Reason != UserMarketsFilterUpdateReason.MarketsLoaded)
                .ObserveOn(_schedulerProvider.TaskPool)
                .SubscribeSynch(_synch, args => Publish(GetPriceGridLoadReason(args.Reason), args.UserMarkets))
                .AddTo(_disposables);
        }

        /// <summary>
        /// A null list keeps the previous markets. A non-null list replaces them first, so later
        /// null-list publishes reuse it.
        /// </summary>
        private void Publish(PriceGridLoadReason reason, IList<UserMarket> userMarkets = null)
        {
            if (userMarkets != null)
            {
                _userMarkets = userMarkets;
            }

            _log.Info($"Publish : [{_pageNumber}] [{reason}]");
            _loadGrid.OnNext(new PriceGridLoadArgs(_userMarkets, reason));
        }

        /// <summary>
        /// Any reason not listed here, including values added later, maps to ManualFilter.
        /// </summary>
        private static PriceGridLoadReason GetPriceGridLoadReason(UserMarketsFilterUpdateReason userMarketsFilterUpdateReason)
        {
            return userMarketsFilterUpdateReason switch
            {
                UserMarketsFilterUpdateReason.ManualSelectionRemovedCurvesOnly => PriceGridLoadReason.RemovedCurves,
                UserMarketsFilterUpdateReason.PublicationSettings => PriceGridLoadReason.PublicationSettings,
                UserMarketsFilterUpdateReason.SelectedCurveDefinitionRemoved => PriceGridLoadReason.CurvesDeleted,
                _ => PriceGridLoadReason.ManualFilter
            };
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        /// <summary>
        /// Safe to call more than once, because of _disposed. The finalizer passes false and so
        /// leaves the subscriptions alone.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _disposables.Dispose();
            }

            _disposed = true;
        }
    }
}

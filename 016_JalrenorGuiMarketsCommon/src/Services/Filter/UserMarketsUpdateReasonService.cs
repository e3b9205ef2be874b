/*
 * Watches a stream of user market lists and publishes, through UserMarketsFilter, the markets to
 * use for publication together with the reason for the change. Initialize must be called with the
 * source service. The first non-null list is treated as the initial load and is always published
 * with MarketsLoaded, and each later list is compared with the stored previous one. The checks run
 * in a fixed order: a removed selected curve, then changed selectability of a selected market,
 * then changed manual selection. The first match gives the reason; when none matches nothing is
 * published, but the stored list is still replaced.
 */
using System;
using Jalrenor.Gui.Common.Extensions;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Markets.Common.Models;
using ILogger = Jalrenor.ServiceContracts.ILogger;

namespace Jalrenor.Gui.Markets.Common.Services.Filter
{
    internal sealed class UserMarketsUpdateReasonService : IUserMarketsUpdateReasonService
    {
        private readonly ILogger _log;
        /// <summary>
        /// New subscribers get the last published args at once, starting with Default before any
        /// list arrives.
        /// </summary>
        private readonly BehaviorSubject<UserMarketsFilterArgs> _userMarketsFilter = new BehaviorSubject<UserMarketsFilterArgs>(UserMarketsFilterArgs.Default);
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        /// <summary>
        /// Holds the previous list for diffing and is replaced on every update, whether or not
        /// anything is published.
        /// </summary>
        private List<UserMarket> _userMarkets = new List<UserMarket>();
        private bool _disposed;

        public UserMarketsUpdateReasonService(Jalrenor.ServiceContracts.ILoggerFactory loggerFactory)
        {
            this._log = loggerFactory.Create(this.GetType().Name);
        }

        [ExcludeFromCodeCoverage]
        ~UserMarketsUpdateReasonService()
        {
            Dispose(false);
        }

        public IObservable<UserMarketsFilterArgs> UserMarketsFilter => _userMarketsFilter.AsObservable();

        public void Initialize(IUserMarketsWithSettingsService userMarketsWithSettingsService)
        {
            ArgumentNullException.ThrowIfNull(userMarketsWithSettingsService, nameof(userMarketsWithSettingsService));

            var userMarkets = userMarketsWithSettingsService.UserMarkets.Where(m => m != null);

            // The same filtered stream is split so the first list goes to the load handler and
            // every later list goes to the update handler; both subscriptions sit in _disposables
            // so that disposal stops them.
            userMarkets.Take(1).Subscribe(OnUserMarketsLoaded).AddTo(_disposables);
            userMarkets.Skip(1).Subscribe(OnUserMarketsUpdate).AddTo(_disposables);
        }

        private void OnUserMarketsLoaded(IEnumerable<UserMarket> userMarkets)
        {
            this._log.Info("User Markets Loaded");

            this._userMarkets = userMarkets.ToList(); //save user markets, we need them to calculate what has changed. 
            var filterArgs = new UserMarketsFilterArgs(GetFilterForMarketsPublication(this._userMarkets),
                UserMarketsFilterUpdateReason.MarketsLoaded);

            _userMarketsFilter.OnNext(filterArgs);
        }

        private void OnUserMarketsUpdate(IList<UserMarket> userMarkets)
        {
            this._log.Info("User Markets Update");

            // The stored list is replaced even when no filter changed, so the next update is
            // compared with this one and not with an older list.
            if (!FiltersChanged(this._userMarkets, userMarkets, out var updateReason))
            {
                this._userMarkets = userMarkets.ToList(); // Save new user markets.
                return;
            }

            this._userMarkets = userMarkets.ToList(); // Save new user markets.
            var filterArgs = new UserMarketsFilterArgs(GetFilterForMarketsPublication(this._userMarkets), updateReason);
            _userMarketsFilter.OnNext(filterArgs);
        }
      
        private static bool FiltersChanged(IList<UserMarket> previous, IList<UserMarket> latest, out UserMarketsFilterUpdateReason reason)
        {
            // The order sets priority: if a selected curve disappears in the same update as a
            // selection change, the reason is SelectedCurveDefinitionRemoved.
            if (IsSelectedCurveDefinitionRemoved(previous, latest))
            {
                reason = UserMarketsFilterUpdateReason.SelectedCurveDefinitionRemoved;
                return true;
            }

            if (IsUserPublicationChanged(previous, latest))
            {
                reason = UserMarketsFilterUpdateReason.PublicationSettings;
                return true;
            }

            if (IsManualFilterChanged(previous, latest, out var hasNewSelected))
            {
                reason = hasNewSelected
                    ? UserMarketsFilterUpdateReason.ManualSelection
                    : UserMarketsFilterUpdateReason.ManualSelectionRemovedCurvesOnly;
                return true;
            }

            reason = UserMarketsFilterUpdateReason.NotSet;
            return false;
        }

        /// <summary>
        /// Unselected curves that vanish do not count. Example: previously selected A and B, latest
        /// contains A and C, so B is missing and the result is true. Matching uses the default
        /// equality of LinkedCurve.
        /// </summary>
        private static bool IsSelectedCurveDefinitionRemoved(IEnumerable<UserMarket> previous, IEnumerable<UserMarket> latest)
        {
            var previousLinkedCurves = previous.Where(m => m.IsSelected).Select(m => m.LinkedCurve).ToList();
            var latestMarkets = latest.Select(m => m.LinkedCurve).ToList();

            return previousLinkedCurves.Except(latestMarkets).Any();
        }

        private static bool IsUserPublicationChanged(IEnumerable<UserMarket> previous, IList<UserMarket> latest)
        {
            // previous must not hold two markets with the same LinkedCurve, or ToDictionary
            // throws; curves that exist only in latest are ignored.
            var previousByCurve = previous.ToDictionary(um => um.LinkedCurve);

            foreach (var current in latest)
            {
                if (previousByCurve.TryGetValue(current.LinkedCurve, out var prev))
                {
                    // True when CanSelect flips for a market that is selected either now or
                    // before, e.g. a selected market whose CanSelect goes from true to false.
                    if (current.IsSelected && current.CanSelect != prev.CanSelect) return true;
                    if (prev.IsSelected && current.CanSelect != prev.CanSelect) return true;
                }
            }

            return false;
        }

        private static bool IsManualFilterChanged(IEnumerable<UserMarket> previous, IEnumerable<UserMarket> latest, out bool hasNewSelected)
        {
            // Only markets selectable in both lists are compared, so a market that stops being
            // selectable is left to the publication check above.
            var previousWithManual = previous.Where(m => m.CanSelect)
                .ToDictionary(um => um.LinkedCurve);

            var selectionChanged = new List<UserMarket>();
            foreach (var current in latest.Where(m => m.CanSelect))
            {
                if (previousWithManual.TryGetValue(current.LinkedCurve, out var prev))
                {
                    if (current.IsSelected != prev.IsSelected) selectionChanged.Add(current);
                }
            }

            if (selectionChanged.Count == 0)
            {
                hasNewSelected = false;
                return false;
            }

            // Example: A deselected and B selected gives ManualSelection, while only A deselected
            // gives ManualSelectionRemovedCurvesOnly.
            hasNewSelected = selectionChanged.Any(m => m.IsSelected);

            return true;
        }

        private static List<UserMarket> GetFilterForMarketsPublication(IEnumerable<UserMarket> userMarkets)
        {
            // The published filter holds only markets that are both selected and selectable.
            return userMarkets.Where(m => (m.IsSelected && m.CanSelect)).ToList();
        }

        #region IDisposable
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (_disposed) return;

            // The finalizer passes false, so subscriptions are only disposed through an explicit
            // Dispose call.
            if (disposing)
            {
                this._disposables.Dispose();
            }

            _disposed = true;
        }
        #endregion
    }
}

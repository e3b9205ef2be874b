/*
 * Keeps a per-page list of user markets whose IsSelected and CanSelect flags come from dashboard
 * column settings, publication curve ids, price curve visibility and several filter-change
 * streams, and publishes that list as an observable. Initialize must run first. It stores the page
 * number and two services, connects the market provider and starts a multicast pipeline. That
 * pipeline emits one snapshot once all four sources have produced a value, then the merged update
 * streams. The working list lives in _userMarketsSnapshot, which every handler reads, mutates or
 * replaces through SubscribeSynch with the shared _synch object. Subscribers receive new lists of
 * clones, and Dispose tears down the pipeline and the market provider.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.Settings;
using Jalrenor.Gui.Dashboard.Common.Settings;
using Jalrenor.Gui.Markets.Common.Models;
using Jalrenor.Gui.Markets.Common.Services.DataSource;
using Jalrenor.Gui.Markets.Common.ViewModels.Filter;

namespace Jalrenor.Gui.Markets.Common.Services.Filter
{
    /// <summary>
    /// Does nothing observable until Initialize has built and connected the pipeline.
    /// </summary>
    internal sealed class UserMarketsWithSettingsService :  IUserMarketsWithSettingsService, IDisposable
    {
        private readonly CompositeDisposable _disposables = new CompositeDisposable();
        private readonly IDashboardSettingsService _dashboardSettingsService;
        private readonly IUserPublicationsProvider _userPublicationsProvider;
        private readonly IPriceCurveSettingsProvider _priceCurveSettingsProvider;
        private readonly IUserMarketsProvider _userMarketsProvider;
        private readonly IUserPublicationsFilterService _userPublicationsFilterService;
        private readonly ICurveVisibilityFilterService _curveVisibilityFilterService;
        private readonly ISchedulerProvider _schedulerProvider;
         /// <summary>
         /// Not readonly because Initialize assigns it; the update streams read it only once the
         /// pipeline connects, which happens after that assignment.
         /// </summary>
         private IManualFilterChangedService _manualFilterChangedService;
         private IRemovePriceBandService _removePriceBandService;
        private readonly object _synch = new object();
        private IConnectableObservable<IList<UserMarket>> _userMarkets;
        /// <summary>
        /// The one list that all handlers mutate in place or replace; it stays null until the first
        /// snapshot or market update sets it, and handlers that need it return early while it is
        /// null.
        /// </summary>
        private IList<UserMarket> _userMarketsSnapshot;
        /// <summary>
        /// Selects which page's dashboard settings decide the initial IsSelected flags.
        /// </summary>
        private int _pageNumber;
        private bool _disposed;
        
        /// <summary>
        /// Only stores dependencies; no subscription is made until Initialize.
        /// </summary>
        public UserMarketsWithSettingsService(
            IDashboardSettingsService dashboardSettingsService,
            IUserPublicationsProvider userPublicationsProvider,
            IUserMarketsProvider userMarketsProvider,
            IUserPublicationsFilterService userPublicationsFilterService,
            ISchedulerProvider schedulerProvider,
            IPriceCurveSettingsProvider priceCurveSettingsProvider,
            ICurveVisibilityFilterService curveVisibilityFilterService)
        {
            _dashboardSettingsService = dashboardSettingsService;
            _userPublicationsProvider = userPublicationsProvider;
            _userMarketsProvider = userMarketsProvider;
            _userPublicationsFilterService = userPublicationsFilterService;
            _schedulerProvider = schedulerProvider;
            _priceCurveSettingsProvider = priceCurveSettingsProvider;
            _curveVisibilityFilterService = curveVisibilityFilterService;
        }

        /// <summary>
        /// Reached only when Dispose was never called; Dispose(false) just marks the instance
        /// disposed without touching managed resources.
        /// </summary>
        [ExcludeFromCodeCoverage]
        ~UserMarketsWithSettingsService()
        {
            Dispose(false);
        }

        /// <summary>
        /// _userMarkets is assigned only in Initialize. Because the multicast subject is a
        /// BehaviorSubject seeded with null, a subscriber first sees null until the snapshot
        /// arrives, then the latest list.
        /// </summary>
        public IObservable<IList<UserMarket>> UserMarkets => _userMarkets.AsObservable();

        public void Initialize(int pageNumber, ICurveGroupRegionsDataSource dataSource, IManualFilterChangedService manualFilterChangedService, IRemovePriceBandService removePriceBandService)
        {
            _pageNumber = pageNumber;
            _manualFilterChangedService = manualFilterChangedService;
            _removePriceBandService = removePriceBandService;
            // Connects the market provider before the pipeline subscribes to its UserMarkets
            // stream.
            _userMarketsProvider.Connect();
            // CloneUserMarkets runs per emission, so each value handed to subscribers is a new
            // list and later in-place edits of _userMarketsSnapshot do not alter it.
            _userMarkets = GetUserMarkets(dataSource)
                .Select(CloneUserMarkets)
                .Multicast(new BehaviorSubject<IList<UserMarket>>(null));
            
            // The connection goes into _disposables, so Dispose unsubscribes everything that
            // GetUserMarkets set up.
            _userMarkets.Connect().AddTo(_disposables);
        }

        private IObservable<IList<UserMarket>> GetUserMarkets(ICurveGroupRegionsDataSource dataSource)
        {
            return Observable.Create<IList<UserMarket>>(obs =>
            {
                var disposables = new CompositeDisposable();
                 
                // This stream is subscribed twice, once by the snapshot's CombineLatest and once
                // through Skip(1) for updates.
                var markets = _userMarketsProvider.UserMarkets.Where(m => m != null);
                // The latest list when the other sources have all arrived seeds the snapshot. Lists
                // after the first also go through the update path; the snapshot overwrites any of
                // them stored before it.
                var skip = markets.Skip(1);//follow the updates.

                var publicationIds = _userPublicationsProvider.PublicationCurveIds.Where(ids => ids != null);
                // Null settings are dropped and the dictionary is flattened to its values, since
                // only PriceCurveDefinitionId and IsVisible are used.
                var priceCurveSettings = _priceCurveSettingsProvider.PriceCurveSettings.Where(settings => settings != null)
                    .Select(kvp => kvp.Values.ToList());

                var userMarketsWithSettingsSnapshot = GetUserMarketsWithSettingsSnapshot(markets, publicationIds, priceCurveSettings);
                var updates = GetUpdates(dataSource, skip, publicationIds, priceCurveSettings);
                
                // Concat subscribes to updates only after the snapshot completes. Values the hot
                // updates stream produces before that are not forwarded, though their handlers
                // still change _userMarketsSnapshot.
                userMarketsWithSettingsSnapshot.Concat(updates).Subscribe(obs.OnNext).AddTo(disposables);
                // Connect comes after the Concat subscription is set up; from here the five update
                // sources run regardless of the snapshot.
                updates.Connect().AddTo(disposables);

                // Disposing the subscription removes both the Concat subscription and the updates
                // connection.
                return () => { disposables.Dispose(); };
            });
        }
        private IObservable<IList<UserMarket>> GetUserMarketsWithSettingsSnapshot(IObservable<IList<UserMarket>> userMarkets,
            IObservable<IList<int>> publicationCurveIds, IObservable<IList<PriceCurveSetting>> priceCurveSettings)
        {
            // Only the first non-null dashboard settings are used, so later dashboard changes do
            // not reach the snapshot.
            IObservable<IList<LinkedCurve>> dashboardSettingsSnapshot = _dashboardSettingsService.DashboardSettings
                .Where(settings => settings != null).Take(1)
                .Select(GetSettings);
            return Observable.Create<IList<UserMarket>>(obs =>
            {
                // CombineLatest emits only after each of the four sources has produced at least
                // one value, and Take(1) makes the snapshot a one-time value.
                var disposable = userMarkets.CombineLatest(dashboardSettingsSnapshot, publicationCurveIds,
                        priceCurveSettings, (um, filter, ids, settings) => (um, filter, ids, settings))
                    .Take(1).SubscribeSynch(_synch, x =>
                    {
                        // The snapshot is stored before it is emitted, so the update handlers that
                        // skip work while it is null start applying changes from here on.
                        _userMarketsSnapshot = UserMarketsWithSettings(x.um, x.filter, x.ids, x.settings);
                        obs.OnNext(_userMarketsSnapshot);
                        obs.OnCompleted();
                    });

                return () => { disposable.Dispose(); };
            });
        }

        /// <summary>
        /// Returns the linked curves of the price columns on the page matching _pageNumber. With no
        /// such page the list is empty, and no market ends up selected.
        /// </summary>
        private IList<LinkedCurve> GetSettings(DashboardSettingsCollection collection)
        {
            var page = collection.DashboardSettings.FirstOrDefault(s => s.PageNumber == _pageNumber);
            if (page == null)
            {
                return Array.Empty<LinkedCurve>();
            }

            return page.PriceGridSettings.PriceColumnSettings.Select(c => c.LinkedCurve).ToList();
        }

        /// <summary>
        /// Mutates each market in place and returns the same list. For example, a manual market
        /// with PriceCurveId 7 whose setting for 7 is visible, with 7 among the publication ids,
        /// gets CanSelect true. It gets IsSelected true only if its LinkedCurve is one of the
        /// page's column curves.
        /// </summary>
        private static IList<UserMarket> UserMarketsWithSettings(
            IList<UserMarket> userMarkets,
            IList<LinkedCurve> filter,
            IList<int> publicationCurveIds,
             IList<PriceCurveSetting> priceCurveSettings)
        {
            foreach (UserMarket um in userMarkets)
            {
                // ReSharper disable once PossibleInvalidOperationException
                int? curveId = um.IsManual ? um.PriceCurveId : um.LinkedCurve.Id;
                // A market with no matching setting counts as not visible, which forces both
                // IsSelected and CanSelect to false.
                bool visibility = priceCurveSettings.FirstOrDefault(pcs => pcs.PriceCurveDefinitionId == curveId)?.IsVisible ?? false;
                um.IsSelected = filter.Contains(um.LinkedCurve) & visibility;
                um.CanSelect = CanSelect(um, publicationCurveIds) & visibility;
            }

            return userMarkets;
        }

        /// <summary>
        /// Non-manual markets and manual drafts are always selectable. A saved manual market is
        /// selectable only when its PriceCurveId appears in the publication curve ids.
        /// </summary>
        private static bool CanSelect(UserMarket userMarket, IList<int> publicationCurveIds)
        {
            if (!userMarket.IsManual)
            {
                return true;
            }

            if (userMarket.IsDraft)
            {
                return true;
            }

            // User market is a manual curve and is NOT a draft.
            // So we need to check the database state before allowing select.
            if (userMarket.PriceCurveId.HasValue)
            {
                return publicationCurveIds.Contains(userMarket.PriceCurveId.Value);
            }

            // Can't happen but if it does then we don't want to allow select.
            return false;
        }

        /// <summary>
        /// Publish gives the five update sources one shared subscription, started by the Connect
        /// call in GetUserMarkets. The nested Merge calls amount to a single merge of all five.
        /// </summary>
        private IConnectableObservable<IList<UserMarket>> GetUpdates(
            ICurveGroupRegionsDataSource dataSource,
            IObservable<IList<UserMarket>> userMarkets,
            IObservable<IList<int>> publicationCurveIds,
            IObservable<IList<PriceCurveSetting>> priceCurveSettings)
        {
            IObservable<IList<UserMarket>> userMarketsUpdates = UserMarketsUpdates(dataSource, userMarkets);
            IObservable<IList<UserMarket>> manualFilterUpdates = ManualFilterUpdates(dataSource);
            IObservable<IList<UserMarket>> publicationFilterUpdates = PublicationFilterUpdates(dataSource, publicationCurveIds);
            IObservable<IList<UserMarket>> removePriceBandUpdates = RemovePriceBandUpdates();
            IObservable<IList<UserMarket>> priceCurveSettingsUpdates = PriceCurveSettingsUpdates(dataSource, priceCurveSettings);
            return Observable.Merge(
                    Observable.Merge(Observable.Merge(Observable.Merge(userMarketsUpdates, manualFilterUpdates), publicationFilterUpdates), removePriceBandUpdates), priceCurveSettingsUpdates).Publish();
        }

        private IObservable<IList<UserMarket>> PriceCurveSettingsUpdates(ICurveGroupRegionsDataSource dataSource, IObservable<IList<PriceCurveSetting>> priceCurveSettings)
        {
            return Observable.Create<IList<UserMarket>>(obs =>
            {
                IDisposable disposable = _curveVisibilityFilterService.VisibilityFilter(dataSource, priceCurveSettings)
                    .ObserveOn(_schedulerProvider.TaskPool).SubscribeSynch(_synch,
                        args =>
                        {
                            // Visibility changes that arrive before a list exists are dropped, not
                            // queued.
                            if (_userMarketsSnapshot == null)
                            {
                                return;
                            }

                            ApplyFilterToUserMarkets(_userMarketsSnapshot, args);
                            obs.OnNext(_userMarketsSnapshot);
                        });
                return () => { disposable.Dispose(); };
            });
        }

        /// <summary>
        /// Handles each market list after the first. The new list replaces the snapshot, with flags
        /// taken from the data source's filter items.
        /// </summary>
        private IObservable<IList<UserMarket>> UserMarketsUpdates(
            ICurveGroupRegionsDataSource dataSource,
            IObservable<IList<UserMarket>> userMarkets)
        {
            return Observable.Create<IList<UserMarket>>(obs =>
            {
                IDisposable disposable = userMarkets.Where(um => um != null).ObserveOn(_schedulerProvider.TaskPool)
                    .SubscribeSynch(_synch,
                        um =>
                        {
                            // No null check is needed here because this path sets the snapshot
                            // rather than reading it.
                            _userMarketsSnapshot = ApplyDataSourceFiltersToUserMarkets(dataSource, um);
                            obs.OnNext(_userMarketsSnapshot);
                        });

                return () => { disposable.Dispose(); };
            });
        }

        private IObservable<IList<UserMarket>> PublicationFilterUpdates(ICurveGroupRegionsDataSource dataSource, IObservable<IList<int>> publicationCurveIds)
        {
            return Observable.Create<IList<UserMarket>>(obs =>
            {
                // Like the visibility path, publication filter changes arriving before a snapshot
                // are dropped.
                IDisposable disposable = _userPublicationsFilterService.PublicationsFilter(dataSource, publicationCurveIds)
                    .ObserveOn(_schedulerProvider.TaskPool).SubscribeSynch(_synch,
                        args =>
                        {
                            if (_userMarketsSnapshot == null)
                            {
                                return;
                            }

                            ApplyFilterToUserMarkets(_userMarketsSnapshot, args);
                            obs.OnNext(_userMarketsSnapshot);
                        });
                return () => { disposable.Dispose(); };
            });
        }

        private IObservable<IList<UserMarket>> ManualFilterUpdates(ICurveGroupRegionsDataSource dataSource)
        {
            return Observable.Create<IList<UserMarket>>(obs =>
            {
                // _manualFilterChangedService comes from Initialize; its filter changes are
                // applied to the current snapshot in place.
                IDisposable disposable = _manualFilterChangedService.FilterChanged(dataSource)
                    .ObserveOn(_schedulerProvider.TaskPool).SubscribeSynch(_synch,
                        args =>
                        {
                            if (_userMarketsSnapshot == null)
                            {
                                return;
                            }

                            ApplyFilterToUserMarkets(_userMarketsSnapshot, args);
                            obs.OnNext(_userMarketsSnapshot);
                        });
                return () => { disposable.Dispose(); };
            });
        }

        private IObservable<IList<UserMarket>> RemovePriceBandUpdates()
        {
            return Observable.Create<IList<UserMarket>>(obs =>
            {
                // The emitted value is a LinkedCurve identifying the price band to remove.
                IDisposable disposable = _removePriceBandService.OnRemovePriceBand.ObserveOn(_schedulerProvider.TaskPool)
                    .SubscribeSynch(_synch,
                        id =>
                        {
                            if (_userMarketsSnapshot == null)
                            {
                                return;
                            }

                            _userMarketsSnapshot = RemovePriceBandFromUserMarkets(id, _userMarketsSnapshot);
                            obs.OnNext(_userMarketsSnapshot);
                        });
                return () => { disposable.Dispose(); };
            });
        }

        /// <summary>
        /// A null set of filter items leaves the list untouched. ToDictionary throws
        /// ArgumentException if two items share a LinkedCurve.
        /// </summary>
        private static IList<UserMarket> ApplyDataSourceFiltersToUserMarkets(ICurveGroupRegionsDataSource dataSource, IList<UserMarket> userMarkets)
        {
            var filterItems = dataSource.GetMarketsFilterItems()?.ToList();
            if (filterItems == null)
            {
                return userMarkets;
            }
            
            var kvps = filterItems.ToDictionary(i => i.Definition().LinkedCurve);
            foreach (UserMarket um in userMarkets)
            {
                // A matching item sets both flags. An unmatched manual draft becomes selectable.
                // Any other unmatched market keeps its current flags.
                if (kvps.TryGetValue(um.LinkedCurve, out MarketsFilterItem? item))
                {
                    um.IsSelected = item.IsSelected;
                    um.CanSelect = item.CanSelect;
                }
                else if (um.IsManual && um.IsDraft)
                {
                    um.CanSelect = true;
                }
            }

            return userMarkets;
        }

        /// <summary>
        /// Null args are skipped, and duplicate Ids make ToDictionary throw. An unmatched
        /// non-manual market or manual draft becomes selectable, while an unmatched saved manual
        /// market keeps both flags as they were.
        /// </summary>
        private static void ApplyFilterToUserMarkets(IList<UserMarket> userMarkets, IEnumerable<MarketsFilterItemArgs> marketsFilterItemArgs)
        {
            if (marketsFilterItemArgs == null)
            {
                return;
            }
            
            var kvps = marketsFilterItemArgs.Where(a => a != null).ToDictionary(args => args.Id);
            foreach (UserMarket um in userMarkets)
            {
                // Matching here uses the LinkedCurve from PriceCurveDetails(), while
                // ApplyDataSourceFiltersToUserMarkets uses um.LinkedCurve.
                if (kvps.TryGetValue(um.PriceCurveDetails().LinkedCurve, out MarketsFilterItemArgs? args))
                {
                    um.CanSelect = args.CanSelect;
                    um.IsSelected = args.IsSelected;
                }
                else if (um.IsManual && um.IsDraft)
                {
                    um.CanSelect = true;
                }
                else if (!um.IsManual) // Not a manual curve or a draft so unless
                // we are notified otherwise we'll assume that it can be selected.
                {
                    um.CanSelect = true;
                }
            }
        }

        private static IList<UserMarket> RemovePriceBandFromUserMarkets(LinkedCurve linkedCurve, IList<UserMarket> userMarkets)
        {
            // Only the first market with an equal LinkedCurve is removed, and a curve with no
            // match leaves the list unchanged.
            UserMarket? userMarket = userMarkets.FirstOrDefault(u => u.LinkedCurve == linkedCurve);
            if (userMarket != null)
            {
                userMarkets.Remove(userMarket);
            }

            return userMarkets;
        }

        /// <summary>
        /// Each element's Clone() result is cast back, so Cast throws InvalidCastException if Clone
        /// returns another type.
        /// </summary>
        private static IList<UserMarket> CloneUserMarkets(IEnumerable<UserMarket> userMarkets)
        {
            return userMarkets.Select(m => m.Clone()).Cast<UserMarket>().ToList();
        }
        
        public void Dispose()
        {
            // The finalizer is suppressed before cleanup runs, since Dispose(true) releases
            // everything the finalizer would cover.
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            // Repeated calls return here, so the disposables and provider are disposed at most
            // once.
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                _disposables.Dispose();
                // The provider is disposed here because Initialize connected it.
                _userMarketsProvider.Dispose();
            }

            _disposed = true;
        }
    }
}

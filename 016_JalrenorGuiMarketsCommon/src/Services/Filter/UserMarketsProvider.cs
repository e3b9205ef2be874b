/*
 * Builds one shared stream of the markets a user can see, from the current user and the price and
 * manual curve definitions held by the curve control service. Connect must run before UserMarkets
 * is read, because the stream field is only assigned there. Connect wraps the combined pipeline in
 * a multicast over a BehaviorSubject seeded with null and connects it at once, so the upstream
 * pipeline is subscribed once and each later subscriber first receives the latest list, or null
 * before any list exists. Each rebuild joins the price curve markets and the manual curve markets
 * into one list. Dispose ends the connection made by Connect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Markets.Common.Comparers;
using Jalrenor.Gui.Markets.Common.Models;
using Microsoft.Extensions.DependencyInjection;
using ILogger = Jalrenor.ServiceContracts.ILogger;

namespace Jalrenor.Gui.Markets.Common.Services.Filter
{
    internal class UserMarketsProvider : IUserMarketsProvider
    {
        private readonly ICurveControlService _curveControlService;
        private readonly IPriceCurveUserMarketsProvider _priceCurveUserMarketsProvider;
        private readonly IManualCurveUserMarketsProvider _manualCurveUserMarketsProvider;
        private readonly ISchedulerProvider _schedulerProvider;
        private IDisposable _disposable;
        private IConnectableObservable<IList<UserMarket>> _userMarkets;
        private bool _disposed;

        public UserMarketsProvider(ICurveControlService curveControlService,
            IPriceCurveUserMarketsProvider priceCurveUserMarketsProvider, 
            IManualCurveUserMarketsProvider manualCurveUserMarketsProvider,
            ISchedulerProvider schedulerProvider
            )
        {
            this._curveControlService = curveControlService;
            this._priceCurveUserMarketsProvider = priceCurveUserMarketsProvider;
            this._manualCurveUserMarketsProvider = manualCurveUserMarketsProvider;
            this._schedulerProvider = schedulerProvider;
        }
        /// <summary>
        /// Null until Connect has run.
        /// </summary>
        public IObservable<IList<UserMarket>> UserMarkets => _userMarkets;
       
        public void Connect()
        {
            // The Create callback runs when Connect on the last line of this method subscribes the
            // source to the subject, so the pipeline is built once per Connect call.
            _userMarkets = Observable.Create<IList<UserMarket>>(obs =>
            {
                var subscription = Subscribe(obs);
                // Disposing the connection runs this cleanup, which tears down the combined
                // pipeline.
                return () =>
                {
                    subscription.Dispose();
                };

            }).Multicast(new BehaviorSubject<IList<UserMarket>>(default(IList<UserMarket>)) );
            _disposable = _userMarkets.Connect();
        }

        private IDisposable Subscribe(IObserver<IList<UserMarket>> obs)
        {
            var userPermissions = UserPermissions()
                .Do( _ => { });

            // Null lists are dropped before filtering, and only curves whose product pricing tenor
            // group is ExpiryDates are kept.
            var priceCurves = _curveControlService.PriceCurveDefinitions.Where(curves => curves != null)
                .Select(curves => curves.Where(item => item.ProductDefinition.PricingTenorGroup == PricingTenorGroupType.ExpiryDates).ToList());

            // A manual definition list that the comparer judges equal to the previous one is
            // skipped, so it does not trigger a rebuild.
            var manualCurveDefinitionss = _curveControlService.ManualCurveDefinitions.Where(curves => curves != null)
                .DistinctUntilChanged(new ManualCurveDefinitionsComparer());

            // CombineLatest emits nothing until all three sources have produced a value, then
            // emits on any change. Sample forwards only the newest triple per one-second window,
            // so a user change and a curve change in the same second give one rebuild, and a quiet
            // window emits nothing.
            return userPermissions.CombineLatest(
                    priceCurves,
                    manualCurveDefinitionss,
                    (u, p, m) => new { User = u, PriceCurves = p, ManualCurves = m })
                .Sample(TimeSpan.FromSeconds(1), _schedulerProvider.TaskPool)
                .Select(o => GetUserMarkets(o.User, o.PriceCurves, o.ManualCurves))
                .Subscribe(obs.OnNext);
        }

        private IList<UserMarket> GetUserMarkets(User user, IList<PriceCurveDefinition> priceCurves,
            IList<ManualCurveDefinition<MonthlyTenor>> manualCurves)
        {
            // Price curve markets come first in the result, and the manual provider also receives
            // the filtered price curves.
            var priceUserMarkets = _priceCurveUserMarketsProvider.GetPriceCurveUserMarkets(user, priceCurves);
            var manualUserMarkets = _manualCurveUserMarketsProvider.GetManualCurveUserMarkets(user, priceCurves, manualCurves);

            return priceUserMarkets.Concat(manualUserMarkets).ToList();
        }
        
        private IObservable<User> UserPermissions()
        {
            // Null users are dropped, and a user the comparer judges to have the same curve
            // permissions as the previous one is skipped.
            return _curveControlService.CurrentUser.Where(u => u != null).DistinctUntilChanged(new UserCurvePermissionsComparer());
        }

        #region IDisposable
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            // A second Dispose call does nothing.
            if (_disposed) return;

            if (disposing)
            {
                _disposable.Dispose();
            }

            _disposed = true;
        }
        #endregion
    }
}

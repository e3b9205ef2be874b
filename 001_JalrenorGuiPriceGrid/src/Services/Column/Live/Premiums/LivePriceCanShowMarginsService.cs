/*
 * Decides whether premiums may be shown for a band by checking the current user's permissions
 * against the linked curve's definition. SubscribeUpdates combines the latest non-null user with
 * the definition whose Id matches the band's linked curve. It evaluates
 * CheckIsUserAuthorizedForUpdate for each pair and writes the result to CanShowPremiums on the
 * dispatcher. The subscription lives in a CompositeDisposable that is recreated on every
 * subscribe, because items added to a disposed CompositeDisposable are disposed immediately.
 * AttachBandInfo must be called first.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using Jalrenor.ServiceContracts;
using JetBrains.Annotations;
using static System.Reactive.Disposables.Disposable;
using ReactiveExtensions=System.Reactive.Linq.Observable;

namespace Jalrenor.Gui.PriceGrid.Services.Column.Live.Premiums
{
    [UsedImplicitly]
    internal sealed class LivePriceCanShowMarginsService : ILivePriceCanShowMarginsService
    {
        private readonly ICurveControlService _curveControlService;
        private readonly ISchedulerProvider _schedulerProvider;

        private CompositeDisposable? _disposables;
        private LivePriceHeaderBandInfo? _bandInfo;

        private bool _disposed;


        public LivePriceCanShowMarginsService(ICurveControlService curveControlService, ISchedulerProvider schedulerProvider)
        {
            _curveControlService = curveControlService;
            _schedulerProvider = schedulerProvider;
        }

        [ExcludeFromCodeCoverage]
        ~LivePriceCanShowMarginsService()
        {
            Dispose(disposing: false);
        }

        public void AttachBandInfo(LivePriceHeaderBandInfo bandInfo)
        {
            _bandInfo = bandInfo;
        }

        public void SubscribeUpdates()
        {
            // Disposing the previous set first means a repeated SubscribeUpdates never leaves two
            // pipelines writing the same flag.
            _disposables?.Dispose();
            _disposables = new CompositeDisposable();
            
            var curveLoggedInUser = _curveControlService
                                    .CurrentUser
                                    .Where(user => user is not null);

            // The definitions list is searched on each emission. A list without the linked curve's
            // id produces nothing, so CanShowPremiums keeps its last value instead of being reset.
            var curveDef = _curveControlService
                           .PriceCurveDefinitions
                           .Where(definitions => definitions is not null)
                           .Select(definitions => definitions!.FirstOrDefault(def => def.Id == _bandInfo!.Details().LinkedCurve.Id))
                           .Where(definition => definition is not null);

            // CombineLatest emits only after both a user and a matching definition have arrived,
            // then again whenever either one changes. The user stream is subscribed on the task
            // pool, and results are moved to the dispatcher before the band is touched.
            var canUserUpdate = curveLoggedInUser
                               .SubscribeOn(_schedulerProvider.TaskPool)
                               .CombineLatest(curveDef, CheckIsUserAuthorizedForUpdate)
                               .ObserveOn(_schedulerProvider.Dispatcher)
                               .Subscribe(value => _bandInfo!.CanShowPremiums = value);
            
            canUserUpdate.AddTo(_disposables);
        }

        public void UnsubscribeUpdates()
        {
            _disposables?.Dispose();
        }

        /// <summary>
        /// Both checks must pass. The user needs a permission with CanUpdate for the definition's
        /// curve region and another for the curve group of its product. Example: a matching region
        /// permit with CanUpdate true combined with a group permit whose CanUpdate is false gives
        /// false. Empty permission collections also give false, since Any on an empty sequence is
        /// false.
        /// </summary>
        private static bool CheckIsUserAuthorizedForUpdate(User user, PriceCurveDefinition definition)
        {
            //hide premiums for the Univers for the time being
            if (definition.MarginParentCurveId is not null)
            {
                // A definition with any MarginParentCurveId is refused before permissions are
                // looked at.
                return false;
            }

            var canUpdateCurveRegionPermit = user
                                            .CurveRegionPermissions
                                            .Any(
                                                 authRegion => authRegion.CurveRegion == definition.CurveRegion
                                                               && authRegion.CanUpdate
                                            );

            var canUpdateCurveGroupPermit = user.CurveGroupPermissions.Any
                                            (
                                             authGroup => authGroup.CurveGroup.Id
                                                          == definition
                                                             .ProductDefinition.CurveGroup.Id
                                                          && authGroup.CanUpdate
                                            );

            return canUpdateCurveRegionPermit && canUpdateCurveGroupPermit;
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                // Disposal reuses UnsubscribeUpdates, which releases the current
                // CompositeDisposable if one was created.
                UnsubscribeUpdates();
            }

            _disposed = true;
        }
    }
}

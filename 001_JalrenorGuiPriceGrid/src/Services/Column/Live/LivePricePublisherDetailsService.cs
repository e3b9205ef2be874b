/*
 * Keeps a band's publication-details text in step with the publisher of its linked curve. Each
 * price-curve setting update for the linked curve's id starts a fresh subscription to the
 * user-details lookup. That subscription maps the setting's PublisherId to a name and writes it,
 * or null, to PublicationDetails on the dispatcher. AttachBandInfo must be called first.
 * SubscribeUpdates replaces any earlier subscription through the SerialDisposable, and
 * UnsubscribeUpdates or Dispose ends it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.PriceGrid.Services.Bands;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.PriceGrid.Services.Common;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using JetBrains.Annotations;
using static System.Reactive.Disposables.Disposable;
using ReactiveExtensions=System.Reactive.Linq.Observable;

namespace Jalrenor.Gui.PriceGrid.Services.Column.Live
{
    [UsedImplicitly]
    internal sealed class LivePricePublisherDetailsService : ILivePricePublisherDetailsService
    {
        private readonly IPriceCurveSettingObserver _priceCurveSettingObserver;
        private readonly IUserDetailsLookupProvider _userDetailsLookupProvider;
        private readonly ISchedulerProvider _schedulerProvider;
        /// <summary>
        /// Holds the one active pipeline; assigning a new subscription disposes the old one.
        /// </summary>
        private readonly SerialDisposable _disposable = new();

        private LivePriceHeaderBandInfo ?_bandInfo;

        private bool _disposed;

        public LivePricePublisherDetailsService(
            IPriceCurveSettingObserver priceCurveSettingObserver,
            IUserDetailsLookupProvider userDetailsLookupProvider,
            ISchedulerProvider schedulerProvider
        )
        {
            _priceCurveSettingObserver = priceCurveSettingObserver;
            _userDetailsLookupProvider = userDetailsLookupProvider;
            _schedulerProvider = schedulerProvider;
        }

        [ExcludeFromCodeCoverage]
        ~LivePricePublisherDetailsService()
        {
            Dispose(disposing: false);
        }

        public void AttachBandInfo(LivePriceHeaderBandInfo bandInfo)
        {
            _bandInfo = bandInfo;
        }

        public void SubscribeUpdates()
        {
            var curveSettingUpdates = _priceCurveSettingObserver.Observe(_bandInfo!.Details().LinkedCurve.Id);
            // Null lookups are filtered out here, so GetPublisherUserDetails always receives a
            // dictionary even before user details have loaded.
            var userDetailsLookup = _userDetailsLookupProvider.UserDetails.Where(details => details is not null);
            
            // Each setting becomes an inner stream over the lookup, and Switch drops the inner
            // stream of the previous setting. A lookup refresh therefore cannot write a name for
            // an outdated publisher. For example, with settings for PublisherId 7 and then 9, once
            // 9 arrives only lookups resolved against 9 reach the band. The lookup is subscribed
            // on the task pool, and the result is moved back to the dispatcher before
            // PublicationDetails is set.
            _disposable.Disposable = curveSettingUpdates
                                     .Select(
                                         cs => userDetailsLookup
                                              .SubscribeOn(_schedulerProvider.TaskPool)
                                              .Select(lookup => GetPublisherUserDetails(cs, lookup))
                                     )
                                     .Switch()
                                     .ObserveOn(_schedulerProvider.Dispatcher)
                                     .Subscribe(details => _bandInfo.PublicationDetails = details);
        }

        public void UnsubscribeUpdates()
        {
            _disposable.Disposable?.Dispose();
        }

        /// <summary>
        /// Yields null when the setting is null or its PublisherId is not a key in the lookup,
        /// which clears the displayed details instead of keeping a previous name. Example: with
        /// lookup {7: "A"}, PublisherId 7 gives "A" and PublisherId 8 gives null.
        /// </summary>
        private static string? GetPublisherUserDetails
        (
            PriceCurveSetting? curveSetting,
            IReadOnlyDictionary<int, string> detailsLookup
        ) =>
            curveSetting is not null && detailsLookup.TryGetValue(curveSetting.PublisherId, out var details)
                ? details
                : null;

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
                _disposable.Dispose();
            }

            _disposed = true;
        }
    }
}

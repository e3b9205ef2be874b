/*
 * Opens a band's premium columns automatically when the current user publishes the curve and the
 * premiums band reports errors. An outer subscription follows CurrentUserIsPublisher, and each
 * distinct value either builds or tears down an inner subscription on the premiums band's
 * HasErrors. The inner subscription sets ShowPremiums to true when errors appear while the columns
 * are hidden. Two SerialDisposables hold the two levels, so the inner one can be replaced without
 * touching the outer. AttachBandInfo must be called before SubscribeUpdates.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using Jalrenor.ServiceContracts;
using JetBrains.Annotations;
using static System.Reactive.Disposables.Disposable;
using ReactiveExtensions = System.Reactive.Linq.Observable;

namespace Jalrenor.Gui.PriceGrid.Services.Column.Live.Premiums
{
    [UsedImplicitly]
    internal sealed class AutoDisplayMarginErrorsService : IAutoDisplayMarginErrorsService
    {
        private readonly SerialDisposable _userIsPublisherDisposable = new();
        private readonly SerialDisposable _marginErrorsDisposable = new();

        private LivePriceHeaderBandInfo? _bandInfo;
        private readonly ILogger _log;

        private bool _disposed;

        public AutoDisplayMarginErrorsService(ILoggerFactory loggerFactory)
        {
            _log = loggerFactory.Create(GetType().Name);
        }

        [ExcludeFromCodeCoverage]
        ~AutoDisplayMarginErrorsService()
        {
            Dispose(disposing: false);
        }

        public void AttachBandInfo(LivePriceHeaderBandInfo bandInfo)
        {
            _bandInfo = bandInfo;
        }

        public void SubscribeUpdates()
        {
            // StartWith pushes the band's current state first, so the initial publisher flag is
            // handled without waiting for a change. Because the seed is added after the Where, it
            // passes even when CanShowPremiums is false; later changes pass only while it is true.
            // DistinctUntilChanged stops the inner subscription from being rebuilt on repeats:
            // true, true, false gives two calls.
            _userIsPublisherDisposable.Disposable = _bandInfo!
                                                   .ObservePropertiesChanged(vm => vm.CurrentUserIsPublisher, vm => vm.CanShowPremiums)
                                                   .Where(vm => vm.CanShowPremiums)
                                                   .StartWith(_bandInfo!)
                                                   .Select(vm => vm.CurrentUserIsPublisher)
                                                   .DistinctUntilChanged()
                                                   .Subscribe(_ => OnCurrentUserIsPublisher());
        }

        private void OnCurrentUserIsPublisher()
        {
            // A non-publisher gets no automatic opening: the errors subscription is disposed, but
            // the outer subscription stays alive, so a later true rebuilds it.
            if (!_bandInfo!.CurrentUserIsPublisher)
            {
                _marginErrorsDisposable.Disposable?.Dispose();
                return;
            }

            _log.Info($"Curve [{_bandInfo.LinkedCurve.Id}] : CurrentUserIsPublisher set to [{_bandInfo.CurrentUserIsPublisher}] - Checking for any Tenor Premium Errors..");

            // Assigning to the SerialDisposable disposes any earlier errors subscription first.
            // StartWith seeds the current HasErrors, so errors that already exist open the columns
            // at once. The filter passes only a true value while premiums are hidden. For example,
            // HasErrors changing from false to true with ShowPremiums false opens the columns,
            // while errors arriving with ShowPremiums already true do nothing.
            _marginErrorsDisposable.Disposable = _bandInfo
                                                .PremiumsBandInfo
                                                .ObservePropertyChanged(vm => vm.HasErrors)
                                                .StartWith(_bandInfo.PremiumsBandInfo)
                                                .Select(vm => vm.HasErrors)
                                                .DistinctUntilChanged()
                                                .Where(hasErrors => !_bandInfo.ShowPremiums && hasErrors)
                                                .Subscribe
                                                (
                                                    _ =>
                                                    {
                                                        _log.Info($"Curve [{_bandInfo.LinkedCurve.Id}] : Tenor Premium Errors found. Opening Premium columns..");
                                                        // This is the only write the service makes to the
                                                        // band.
                                                        _bandInfo.ShowPremiums = true;
                                                    }
                                                );
        }

        public void UnsubscribeUpdates()
        {
            _userIsPublisherDisposable.Disposable?.Dispose();
            _marginErrorsDisposable.Disposable?.Dispose();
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
                // Disposing goes through UnsubscribeUpdates, so both the outer and the inner
                // subscriptions are released.
                UnsubscribeUpdates();
            }

            _disposed = true;
        }
    }
}

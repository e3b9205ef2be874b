/*
 * Drives tenor-premium margin display for a premiums band and starts monitoring of premium
 * changes. One subscription starts monitoring through the changed-service when the current user is
 * the publisher and premiums are hidden. Another reacts to ShowPremiums by switching ShowMargins
 * on or off for every price cell's tenor premium, and also starts monitoring if it is not yet
 * subscribed. Both subscriptions share a CompositeDisposable that is rebuilt on each
 * SubscribeUpdates. Unsubscribing also ends the changed-service's monitoring.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using JetBrains.Annotations;
using static System.Reactive.Disposables.Disposable;
using ReactiveExtensions=System.Reactive.Linq.Observable;

namespace Jalrenor.Gui.PriceGrid.Services.Column.Live.Premiums
{
    [UsedImplicitly]
    internal sealed class LivePriceTenorPremiumsService : ILivePriceTenorPremiumsService
    {
        private readonly ITenorPremiumsChangedService _tenorPremiumsChangedService;
        private PremiumsBandInfo? _bandInfo;
        private bool _disposed;
        private System.Reactive.Disposables.CompositeDisposable? _disposables;

        public LivePriceTenorPremiumsService(ITenorPremiumsChangedService tenorPremiumsChangedService)
        {
            _tenorPremiumsChangedService = tenorPremiumsChangedService;
        }

        [ExcludeFromCodeCoverage]
        ~LivePriceTenorPremiumsService()
        {
            Dispose(disposing: false);
        }

        public void AttachBandInfo(PremiumsBandInfo bandInfo)
        {
            _bandInfo = bandInfo;
        }

        public void SubscribeUpdates()
        {
            _disposables?.Dispose();
            _disposables = new System.Reactive.Disposables.CompositeDisposable();

            // StartWith checks the current state at once. The filter then passes the seed and each
            // CurrentUserIsPublisher change that meets the condition, so
            // MonitorTenorPremiumChanges can be called again on each qualifying change.
            _bandInfo!
                .ObservePropertyChanged(b => b.CurrentUserIsPublisher)
                .StartWith(_bandInfo!)
                .Where(b => b.CurrentUserIsPublisher && !b.ShowPremiums)
                .Subscribe(
                           _ =>
                           {
                               _tenorPremiumsChangedService.MonitorTenorPremiumChanges(_bandInfo);
                           }
                          )
                .AddTo(_disposables);

            // There is no seed here, so cell margins change only when ShowPremiums actually
            // changes, not at subscribe time.
            _bandInfo!
                .ObservePropertyChanged(b => b.ShowPremiums)
                .Subscribe(
                           _ =>
                           {
                               OnShowPremiums();
                           }
                          )
                .AddTo(_disposables);
        }

        private void OnShowPremiums()
        {
            if (_bandInfo!.ShowPremiums)
            {
                ShowPremiums();
                return;
            }

            HidePremiums();
        }

        private void ShowPremiums()
        {
            // Margins are switched on for every cell first. The IsSubscribed check then avoids
            // starting monitoring a second time when the publisher path has already started it.
            _bandInfo!.Details().PriceCells().ForEach(pc => pc.TenorPremium.ShowMargins = true);

            if (_tenorPremiumsChangedService.IsSubscribed)
            {
                return;
            }

            _tenorPremiumsChangedService.MonitorTenorPremiumChanges(_bandInfo);
        }

        private void HidePremiums()
        {
            // Hiding only switches margins off; monitoring that was started earlier keeps running
            // until UnsubscribeUpdates.
            _bandInfo!.Details().PriceCells().ForEach(pc => pc.TenorPremium.ShowMargins = false);
        }

        public void UnsubscribeUpdates()
        {
            _disposables?.Dispose();
            _tenorPremiumsChangedService.UnsubscribeChanges();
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
                UnsubscribeUpdates();
                // The injected changed-service is disposed along with this instance, so neither
                // can be used again after Dispose.
                _tenorPremiumsChangedService.Dispose();
            }
            
            _disposed = true;
        }
    }
}

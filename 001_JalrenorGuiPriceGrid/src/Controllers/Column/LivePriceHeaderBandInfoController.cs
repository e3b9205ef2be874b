/*
 * Builds the live-price header band, which groups the live-price, change-on-close and premiums
 * band view models, and wires six live-price services to it. The constructor attaches each service
 * to the header view model. Each service is then subscribed or unsubscribed as the header's
 * SubscribeUpdates flag turns true or false, and the live-price and premiums child bands follow
 * the same flag. Changes to ShowPremiums, to the live-price band's ShowChangeOnClose and to
 * CurrentUserIsPublisher are pushed down to the child bands. A band is added to BandInfos the
 * first time it is shown. Disposing removes these subscriptions and disposes the six services.
 */
#nullable disable
using Jalrenor.Gui.PriceGrid.Services.Column.Live;
using Jalrenor.Gui.PriceGrid.Services.Column.Live.Premiums;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using Jalrenor.Gui.Common.Extensions;
using System;
using Microsoft.Extensions.DependencyInjection;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Jalrenor.Gui.PriceGrid.Controllers.Column;

internal sealed class LivePriceHeaderBandInfoController : ILivePriceHeaderBandInfoController
{
    /// <summary>
    /// This controller owns all six services: each is attached in the constructor and disposed in
    /// Dispose(true).
    /// </summary>
    private readonly ILivePriceCurrentUserIsPublisherService _currentUserIsPublisherService;
    private readonly ILivePricePublisherDetailsService _publisherDetailsService;
    private readonly ILivePriceCanShowMarginsService _canShowMarginsService;
    private readonly IAutoDisplayMarginErrorsService _autoDisplayMarginErrorsService;
    private readonly ILivePriceShowPremiumsEnabledService _livePriceShowPremiumsEnabledService;
    private readonly ILivePriceCurveValidityTimestampService _curveValidityTimestampService;

    /// <summary>
    /// Holds the five property-change subscriptions made in the constructor.
    /// </summary>
    private readonly CompositeDisposable _disposables = [];
    private bool _disposed;

    public LivePriceHeaderBandInfo ViewModel { get; }

    [ExcludeFromCodeCoverage]
    ~LivePriceHeaderBandInfoController()
    {
        Dispose(false);
    }

    /// <summary>
    /// The three band-info controllers are used only for their view models; this class does not
    /// dispose them.
    /// </summary>
    public LivePriceHeaderBandInfoController(
        ILivePriceBandInfoController livePrice,
        IChangeOnCloseBandInfoController changeOnClose,
        IPremiumsBandInfoController tenorPremiums,
        ILivePriceCurrentUserIsPublisherService currentUserIsPublisherService,
        ILivePricePublisherDetailsService publisherDetailsService,
        ILivePriceCanShowMarginsService canShowMarginsService,
        IAutoDisplayMarginErrorsService autoDisplayMarginErrorsService,
        ILivePriceShowPremiumsEnabledService livePriceShowPremiumsEnabledService,
        ILivePriceCurveValidityTimestampService curveValidityTimestampService)
    {
        _currentUserIsPublisherService = currentUserIsPublisherService;
        _publisherDetailsService = publisherDetailsService;
        _canShowMarginsService = canShowMarginsService;
        _autoDisplayMarginErrorsService = autoDisplayMarginErrorsService;
        _livePriceShowPremiumsEnabledService = livePriceShowPremiumsEnabledService;
        _curveValidityTimestampService = curveValidityTimestampService;

        ViewModel = new LivePriceHeaderBandInfo(this, BandHeaderType.LivePriceHeader,
                                                livePrice.ViewModel, changeOnClose.ViewModel, tenorPremiums.ViewModel);

        // The services are attached before any subscription below exists, so each is bound to the
        // view model before a SubscribeUpdates change can reach it.
        _currentUserIsPublisherService.AttachBandInfo(ViewModel);
        _publisherDetailsService.AttachBandInfo(ViewModel);
        _canShowMarginsService.AttachBandInfo(ViewModel);
        _autoDisplayMarginErrorsService.AttachBandInfo(ViewModel);
        _livePriceShowPremiumsEnabledService.AttachBandInfo(ViewModel);
        _curveValidityTimestampService.AttachBandInfo(ViewModel);

        ViewModel.ObservePropertyChanged(vm => vm.ShowPremiums)
                 .Select(vm => vm.ShowPremiums)
                 .Subscribe(OnShowPremiums)
                 .AddTo(_disposables);

        // This stream and the next watch the same property through opposite filters, so each
        // SubscribeUpdates change leads to either a subscribe or an unsubscribe call.
        ViewModel.ObservePropertyChanged(vm => vm.SubscribeUpdates)
                 .Where(vm => vm.SubscribeUpdates)
                 .Subscribe(_ => OnSubscribeUpdates())
                 .AddTo(_disposables);

        ViewModel.ObservePropertyChanged(vm => vm.SubscribeUpdates)
                 .Where(vm => !vm.SubscribeUpdates)
                 .Subscribe(_ => OnUnsubscribeUpdates())
                 .AddTo(_disposables);

        // Publisher status is copied to the live-price and premiums bands only; the
        // change-on-close band does not receive it.
        ViewModel.ObservePropertyChanged(vm => vm.CurrentUserIsPublisher)
                 .Select(vm => vm.CurrentUserIsPublisher)
                 .Subscribe(value =>
                 {
                     ViewModel.LivePriceBandInfo.CurrentUserIsPublisher = value;
                     ViewModel.PremiumsBandInfo.CurrentUserIsPublisher = value;
                 })
                 .AddTo(_disposables);

        ViewModel.LivePriceBandInfo.ObservePropertyChanged(vm => vm.ShowChangeOnClose)
                 .Select(vm => vm.ShowChangeOnClose)
                 .Subscribe(OnShowChangeOnClose)
                 .AddTo(_disposables);
    }

    private void OnShowChangeOnClose(bool showChangeOnClose)
    {
        // Hiding only clears the flag and leaves the band in BandInfos, so a later show finds it
        // present and does not insert it again.
        if (!showChangeOnClose)
        {
            ViewModel.ChangeOnCloseBandInfo.ShowChangeOnClose = false;
            return;
        }

        // Inserted at index 1 so the band sits directly after the first entry instead of at the
        // end.
        if (!ViewModel.BandInfos.Contains(ViewModel.ChangeOnCloseBandInfo))
            ViewModel.BandInfos.Insert(1, ViewModel.ChangeOnCloseBandInfo);

        ViewModel.ChangeOnCloseBandInfo.ShowChangeOnClose = true;
    }

    private void OnShowPremiums(bool showPremiums)
    {
        if (!showPremiums)
        {
            ViewModel.PremiumsBandInfo.ShowPremiums = false;
            return;
        }

        // The premiums band is appended at the end on its first show; later toggles only flip its
        // flag.
        if (!ViewModel.BandInfos.Contains(ViewModel.PremiumsBandInfo))
            ViewModel.BandInfos.Add(ViewModel.PremiumsBandInfo);

        ViewModel.PremiumsBandInfo.ShowPremiums = true;
    }


    #region Subscribe/Unsubscribe Updates

    /// <summary>
    /// The services are subscribed before the child bands' flags are set, and unsubscribing below
    /// follows the same order.
    /// </summary>
    private void OnSubscribeUpdates()
    {
        _currentUserIsPublisherService.SubscribeUpdates();
        _publisherDetailsService.SubscribeUpdates();
        _canShowMarginsService.SubscribeUpdates();
        _autoDisplayMarginErrorsService.SubscribeUpdates();
        _livePriceShowPremiumsEnabledService.SubscribeUpdates();
        _curveValidityTimestampService.SubscribeUpdates();

        ViewModel.LivePriceBandInfo.SubscribeUpdates = true;
        ViewModel.PremiumsBandInfo.SubscribeUpdates = true;
    }

    private void OnUnsubscribeUpdates()
    {
        _currentUserIsPublisherService.UnsubscribeUpdates();
        _publisherDetailsService.UnsubscribeUpdates();
        _canShowMarginsService.UnsubscribeUpdates();
        _autoDisplayMarginErrorsService.UnsubscribeUpdates();
        _livePriceShowPremiumsEnabledService.UnsubscribeUpdates();
        _curveValidityTimestampService.UnsubscribeUpdates();

        ViewModel.LivePriceBandInfo.SubscribeUpdates = false;
        ViewModel.PremiumsBandInfo.SubscribeUpdates = false;
    }

    #endregion

    #region IDisposable

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
        // Returns at once on a repeat call, and when the finalizer runs after an explicit Dispose.
        if (_disposed)
            return;

        if (disposing)
        {
            // Subscriptions are removed first, so no property-change handler can call into a
            // service after that service is disposed.
            _disposables.Dispose();
            _currentUserIsPublisherService.Dispose();
            _publisherDetailsService.Dispose();
            _canShowMarginsService.Dispose();
            _autoDisplayMarginErrorsService.Dispose();
            _livePriceShowPremiumsEnabledService.Dispose();
            _curveValidityTimestampService.Dispose();
        }

        // On the finalizer path (disposing false), only this flag is set and the services are not
        // touched.
        _disposed = true;
    }

    #endregion
}

/*
 * Builds the live-price band view model and, while its SubscribeLivePriceUpdates flag is on,
 * follows the band's linked curve through three feeds. These are price-curve settings, the live
 * price stream for that curve, and whether the current user publishes it. Each change of the flag
 * disposes the previous feed subscriptions. If the flag is on, it rebuilds them in a fresh
 * container, so toggling does not stack duplicates. Each price curve received updates the matching
 * live-price cells across all data-source rows and sets the band's RAG status through the
 * dispatcher. The tradeable-toggle service is attached once and its updates follow the flag.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.PriceGrid.Services.Bands;
using Jalrenor.Gui.Common.PriceGrid.Services.PriceStream.LivePrice;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.DataSource;
using Jalrenor.Gui.Dashboard.DailyPricing.Services.LivePrice;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;
using Microsoft.Extensions.DependencyInjection;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Controllers.Bands;

internal sealed class LivePriceBandController : ILivePriceBandController
{
    private readonly ILivePriceStreamLookupService _livePriceStreamLookupService;
    private readonly ILivePriceCellsUpdateService _livePriceCellsUpdateService;
    private readonly ICurrentUserIsPublisherObserver _currentUserIsPublisherObserver;
    private readonly IPriceCurveSettingObserver _priceCurveSettingObserver;
    private readonly IToggleIsTradeableService _toggleIsTradeableService;
    private readonly ISchedulerProvider _schedulerProvider;

    private readonly CompositeDisposable _disposables = new();

    /// <summary>
    /// Not readonly because it is replaced on every flag change; it holds only the subscriptions
    /// made for the current flag state.
    /// </summary>
    private CompositeDisposable _liveUpdateDisposables = new();

    private bool _disposed;

    public LivePriceBandController(
        ILivePriceStreamLookupService livePriceStreamLookupService,
        ILivePriceCellsUpdateService livePriceCellsUpdateService,
        ICurrentUserIsPublisherObserver currentUserIsPublisherObserver,
        IPriceCurveSettingObserver priceCurveSettingObserver,
        IToggleIsTradeableService toggleIsTradeableService,
        ISchedulerProvider schedulerProvider)
    {
        _livePriceStreamLookupService = livePriceStreamLookupService;
        _livePriceCellsUpdateService = livePriceCellsUpdateService;
        _currentUserIsPublisherObserver = currentUserIsPublisherObserver;
        _priceCurveSettingObserver = priceCurveSettingObserver;
        _toggleIsTradeableService = toggleIsTradeableService;
        _schedulerProvider = schedulerProvider;

        ViewModel = new LivePriceBand(this);
        _toggleIsTradeableService.Attach(ViewModel);

        // Both true and false changes go to one handler, which reads the flag itself to decide
        // whether to rebuild or just stop.
        ViewModel.ObservePropertyChanged(vm => vm.SubscribeLivePriceUpdates)
            .Subscribe(_ => OnSubscribeLivePriceUpdates())
            .AddTo(_disposables);
    }

    [ExcludeFromCodeCoverage]
    ~LivePriceBandController()
    {
        Dispose(false);
    }

    public LivePriceBand ViewModel { get; }

    /// <summary>
    /// Carries no Inject attribute and stays null until assigned, yet OnPriceCurve passes it on and
    /// schedules on it, so it must be set before a price curve arrives.
    /// </summary>
    public IDispatcherExecutionService Dispatcher { get; set; } = null!;

    [Inject]
    public IDailyPriceRowDataSourceService DataSourceService { get; set; } = null!;

    private void OnSubscribeLivePriceUpdates()
    {
        // Disposing first ends the old settings, stream and publisher subscriptions, including the
        // per-stream ones SubscribeLivePriceStream added to the same container.
        _liveUpdateDisposables.Dispose();
        _liveUpdateDisposables = new CompositeDisposable();
        if (!ViewModel.SubscribeLivePriceUpdates)
        {
            _toggleIsTradeableService.UnsubscribeUpdates();
            return;
        }

        // Settings are moved onto the dispatcher scheduler before they touch the view model, and
        // null settings are dropped; the publisher feed below follows the same scheduling.
        _priceCurveSettingObserver.Observe(ViewModel.LinkedCurve.Id)
            .ObserveOn(_schedulerProvider.Dispatcher)
            .Where(setting => setting != null)
            .Subscribe(OnPriceCurveSetting)
            .AddTo(_liveUpdateDisposables);

        // Only need to subscribe to live price stream of required linkedCurve
        _livePriceStreamLookupService.LivePriceStreams
            .Where(streams => streams is not null && streams.ContainsKey(ViewModel.LinkedCurve))
            .Select(streams => streams[ViewModel.LinkedCurve])
            .Subscribe(SubscribeLivePriceStream)
            .AddTo(_liveUpdateDisposables);

        _currentUserIsPublisherObserver.Observe(ViewModel.LinkedCurve.Id)
            .ObserveOn(_schedulerProvider.Dispatcher)
            .Subscribe(value => ViewModel.CurrentUserIsPublisher = value)
            .AddTo(_liveUpdateDisposables);

        _toggleIsTradeableService.SubscribeUpdates();
    }

    /// <summary>
    /// Any non-null setting also unlocks editing of IsTradeable, after the setting itself is stored
    /// on the view model.
    /// </summary>
    private void OnPriceCurveSetting(PriceCurveSetting setting)
    {
        ViewModel.SetPriceCurveSetting(setting);
        ViewModel.CanEditIsTradeable = true;
        ViewModel.IsTradeable = setting.IsTradeable;
        ViewModel.IsExternallySourced = setting.IsExternallySourced;
    }

    /// <summary>
    /// Each stream emitted by the lookup adds another subscription to the current container;
    /// earlier ones remain until the flag next changes or the controller is disposed.
    /// </summary>
    private void SubscribeLivePriceStream(ILivePriceStreamService priceStream)
    {
        priceStream.PriceCurve
            .Where(curve => curve is not null)
            .Subscribe(curve => OnPriceCurve(curve, priceStream.GetDetails().LinkedCurve))
            .AddTo(_liveUpdateDisposables);
    }

    /// <summary>
    /// Cells match on the stream's own linked curve, not ViewModel.LinkedCurve. For example, with 3
    /// rows each holding two live-price cells of which one matches, 3 cells are collected.
    /// </summary>
    private void OnPriceCurve(PriceCurve priceCurve, LinkedCurve priceCurveId)
    {
        var priceCellseToUpdate = DataSourceService.DataSource.Items()
            .Select(row => row.LivePrices
                .Where(price => price.Info().CurveId == priceCurveId))
            .SelectMany(cells => cells)
            .ToList();

        _livePriceCellsUpdateService.UpdatePriceCells(priceCellseToUpdate, priceCurve, Dispatcher);

        // The RAG status is set through Dispatcher.Schedule, while the cell update receives the
        // dispatcher to use itself.
        Dispatcher.Schedule(() => { ViewModel.RagStatus = priceCurve.Validity; });
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    /// <summary>
    /// Repeated calls return at once; the finalizer path only marks the controller disposed.
    /// </summary>
    private void Dispose(bool disposing)
    {
        if (_disposed) return;

        if (disposing)
        {
            // Stream, setting and publisher subscriptions live in the live update
            // CompositeDisposable.
            _liveUpdateDisposables.Dispose();
            _disposables.Dispose();
            _toggleIsTradeableService.Dispose();
        }

        _disposed = true;
    }
}

/*
 * Builds the live price band view model and attaches it to both the live price curve settings
 * service and the is-tradeable toggle service. The view model's SubscribeUpdates flag drives both
 * services together. True subscribes the curve settings service and then the toggle service; false
 * unsubscribes them in the same order. Disposal ends the flag subscriptions first and then
 * disposes both services.
 */
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.PriceGrid.Services.Bands;
using Jalrenor.Gui.PriceGrid.Services.Column.Live;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Jalrenor.Gui.PriceGrid.Controllers.Column;

internal sealed class LivePriceBandInfoController : ILivePriceBandInfoController, IDisposable
{
    private readonly ILivePriceCurveSettingsService _priceCurveSettingsService;
    private readonly IToggleIsTradeableService _toggleIsTradeableService;
    private bool _disposed;
    private readonly CompositeDisposable _disposables = new();

    public LivePriceBandInfoController(
        ILivePriceCurveSettingsService priceCurveSettingsService,
        IToggleIsTradeableService toggleIsTradeableService)
    {
        _priceCurveSettingsService = priceCurveSettingsService;
        _toggleIsTradeableService = toggleIsTradeableService;
        // Created before the two Attach calls, which need the instance; no column info is set on
        // this band.
        ViewModel = new LivePriceBandInfo(this);

        _priceCurveSettingsService.AttachBandInfo(ViewModel);
        _toggleIsTradeableService.Attach(ViewModel);

        // Each change of SubscribeUpdates reaches exactly one of these two subscriptions, selected
        // by the new value.
        ViewModel
            .ObservePropertyChanged(vm => vm.SubscribeUpdates)
            .Where(vm => vm.SubscribeUpdates)
            .Subscribe(_ => OnSubscribeUpdates())
            .AddTo(_disposables);

        ViewModel
            .ObservePropertyChanged(vm => vm.SubscribeUpdates)
            .Where(vm => !vm.SubscribeUpdates)
            .Subscribe(_ => OnUnsubscribeUpdates())
            .AddTo(_disposables);

    }
    
    [ExcludeFromCodeCoverage]
    ~LivePriceBandInfoController()
    {
        Dispose(false);
    }

    public LivePriceBandInfo ViewModel { get; }

    private void OnSubscribeUpdates()
    {
        _priceCurveSettingsService.SubscribeUpdates();
        _toggleIsTradeableService.SubscribeUpdates();
    }

    private void OnUnsubscribeUpdates()
    {
        _priceCurveSettingsService.UnsubscribeUpdates();
        _toggleIsTradeableService.UnsubscribeUpdates();
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(obj: this);
    }

    /// <summary>
    /// The _disposed guard makes a second Dispose call do nothing. The finalizer passes false and
    /// releases nothing.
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
            _priceCurveSettingsService.Dispose();
            _toggleIsTradeableService.Dispose();
        }

        _disposed = true;
    }
}

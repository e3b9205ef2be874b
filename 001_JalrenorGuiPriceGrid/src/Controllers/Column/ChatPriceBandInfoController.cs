/*
 * Builds the chat price band view model and hands it to the chat tenor selection update service.
 * It then turns the view model's SubscribeUpdates flag into calls on that service: true calls
 * SubscribeUpdates and false calls UnsubscribeUpdates. Disposing stops those reactions and then
 * disposes the service, which this controller treats as its own.
 */
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Markets.Common.Common;
using Jalrenor.Gui.PriceGrid.Services.Column.Manual.ChatPrice;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;

using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Jalrenor.Gui.PriceGrid.Controllers.Column;

internal sealed class ChatPriceBandInfoController : IChatPriceBandInfoController, IDisposable
{
    private readonly IChatTenorSelectionUpdateService _chatTenorSelectionUpdateService;
    private bool _disposed;
    private readonly CompositeDisposable _disposables = new();
    
    public ChatPriceBandInfoController(
        IChatTenorSelectionUpdateService chatTenorSelectionUpdateService)
    {
        _chatTenorSelectionUpdateService = chatTenorSelectionUpdateService;
        // The view model gets a reference back to this controller. It must exist before
        // AttachBandInfo and the property subscriptions below can use it.
        ViewModel = new ChatPriceBandInfo(this)
        {
            ChatPriceColumnInfo = new ColumnInfo(ColumnType.ChatPrice)
        };
        
        _chatTenorSelectionUpdateService.AttachBandInfo(ViewModel);
        
        // Two filtered streams on the same property split a change to true into a subscribe call
        // and a change to false into an unsubscribe call.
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
    ~ChatPriceBandInfoController()
    {
        Dispose(false);
    }
    
    public ChatPriceBandInfo ViewModel { get; }
    
    private void OnSubscribeUpdates()
    {
        _chatTenorSelectionUpdateService.SubscribeUpdates();
    }

    private void OnUnsubscribeUpdates()
    {
        _chatTenorSelectionUpdateService.UnsubscribeUpdates();
    }
    
    public void Dispose()
    {
        GC.SuppressFinalize(obj: this);
        Dispose(true);
    }
    
    private void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            // The finalizer path passes false and only marks the instance disposed, so the
            // subscriptions and the service are released only through Dispose().
            _disposables?.Dispose();
            _chatTenorSelectionUpdateService.Dispose();
        }

        _disposed = true;
    }
}

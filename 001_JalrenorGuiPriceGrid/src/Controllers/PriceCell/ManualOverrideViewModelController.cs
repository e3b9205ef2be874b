/*
 * Wires the manual override view model's own properties together. Choosing the chat price copies
 * the server mid price into MidPrice. The chat price option is enabled only when it is allowed and
 * nothing is busy.
 */
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

using System.Diagnostics.CodeAnalysis;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace Jalrenor.Gui.PriceGrid.Controllers.PriceCell;

internal sealed class ManualOverrideViewModelController : IManualOverrideViewModelController, IDisposable
{
    private bool _disposed;
    private readonly CompositeDisposable _disposables = new();

    public ManualOverrideViewModelController()
    {
        ViewModel = new ManualOverrideViewModel(this);

        // The copy happens only when UseChatPrice turns true while Model().SubscribeUpdates is
        // set. Turning it false leaves MidPrice as it is.
        ViewModel
            .ObservePropertyChanged(p => p.UseChatPrice)
            .Where(vm => vm.Model().SubscribeUpdates && vm.UseChatPrice)
            .Subscribe(OnUseChatPrice)
            .AddTo(_disposables);

        // Recomputed whenever either input changes. For example, CanUseChatPrice true with IsBusy
        // true gives false, and clearing IsBusy then gives true.
        ViewModel.ObservePropertiesChanged(
                vm => vm.CanUseChatPrice,
                vm => vm.IsBusy)
            .Subscribe(
                vm => vm.UseChatPriceEnabled = !vm.IsBusy && vm.CanUseChatPrice)
            .AddTo(_disposables);
    }
    
    [ExcludeFromCodeCoverage]
    ~ManualOverrideViewModelController()
    {
        Dispose(false);
    }

    public ManualOverrideViewModel ViewModel { get; }

    private static void OnUseChatPrice(
        ManualOverrideViewModel manualOverride)
    {
        manualOverride.MidPrice = manualOverride.Model().MidPriceServer;
    }

    public void Dispose()
    {
        GC.SuppressFinalize(obj: this);
        Dispose(disposing: true);
    }

    private void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }
        if (disposing)
        {
            _disposables.Dispose();
        }
        _disposed = true;
    }
}

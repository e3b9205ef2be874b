/*
 * Assembles a price cell view model from the view models of three child controllers: live price,
 * change on close and tenor premium. Only the tenor premium controller is kept, so disposing this
 * controller disposes that one child; the other two are not disposed here.
 */
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

using System.Diagnostics.CodeAnalysis;

namespace Jalrenor.Gui.PriceGrid.Controllers.PriceCell;

internal sealed class PriceCellViewModelController : IPriceCellViewModelController, IDisposable
{
    private readonly ITenorPremiumViewModelController _tenorPremiumController;
    private bool _disposed;

    public PriceCellViewModelController(
        ILivePriceViewModelController livePriceController,
        IChangeOnCloseViewModelController changeOnClose,
        ITenorPremiumViewModelController tenorPremiumController)
    {
        _tenorPremiumController = tenorPremiumController;

        // The cell view model receives this controller plus each child's ViewModel, so the
        // children must be fully built before this constructor runs.
        ViewModel = new PriceCellViewModel(
            this,
            livePriceController.ViewModel,
            changeOnClose.ViewModel,
            tenorPremiumController.ViewModel);
    }
    
    [ExcludeFromCodeCoverage]
    ~PriceCellViewModelController()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(obj: this);
    }

    private void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        if (disposing)
        {
            _tenorPremiumController.Dispose();
        }

        _disposed = true;
    }

    public PriceCellViewModel ViewModel { get; }
}

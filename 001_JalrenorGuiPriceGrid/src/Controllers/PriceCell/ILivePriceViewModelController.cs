namespace Jalrenor.Gui.PriceGrid.Controllers.PriceCell;

using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

/// <summary>
/// Defines the <see cref="ILivePriceViewModelController" />.
/// </summary>
public interface ILivePriceViewModelController
{
    /// <summary>
    /// Gets the ViewModel.
    /// </summary>
    LivePriceViewModel ViewModel { get; }
}

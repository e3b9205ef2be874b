namespace Jalrenor.Gui.PriceGrid.Controllers.PriceCell;

using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

/// <summary>
/// Defines the <see cref="IChangeOnCloseViewModelController" />.
/// </summary>
public interface IChangeOnCloseViewModelController
{
    /// <summary>
    /// Gets the ViewModel.
    /// </summary>
    ChangeOnCloseViewModel ViewModel { get; }
}

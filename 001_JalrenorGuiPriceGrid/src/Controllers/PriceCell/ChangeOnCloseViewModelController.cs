/*
 * Creates one change-on-close price cell view model and exposes it unchanged.
 */
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.Controllers.PriceCell;

public class ChangeOnCloseViewModelController : IChangeOnCloseViewModelController
{
    public ChangeOnCloseViewModel ViewModel { get; } = new();
}

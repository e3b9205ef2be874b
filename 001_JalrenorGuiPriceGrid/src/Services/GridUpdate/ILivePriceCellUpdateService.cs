/*
 * Updates a price cell from a live price view model and a change-on-close view model.
 */
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.Services.GridUpdate;

public interface ILivePriceCellUpdateService
{
    void UpdatePriceCell(LivePriceViewModel livePrice, ChangeOnCloseViewModel changeOnClose);
}

/*
 * Copies a live price's server mid price, direction and staleness from its model into the view
 * model, and sets the change-on-close value with a sign flag, where zero counts as positive.
 */
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;

namespace Jalrenor.Gui.PriceGrid.Services.GridUpdate
{
    internal class LivePriceCellUpdateService : ILivePriceCellUpdateService
    {
        public void UpdatePriceCell(LivePriceViewModel livePrice, ChangeOnCloseViewModel changeOnClose)
        {
            livePrice.MidPrice.Value = livePrice.Model().MidPriceServer;
            livePrice.PriceDirection = livePrice.Model().PriceDirection;
            livePrice.IsStale = livePrice.Model().IsStale;

            changeOnClose.PriceChange.Value = changeOnClose.Model().PriceChange;
            changeOnClose.PriceChange.IsPositive = changeOnClose.PriceChange.Value >= 0;
        }
    }
}

/*
 * Kinds of band: live price, premiums, manual price, chat price and change on close.
 */
namespace Jalrenor.Gui.PriceGrid.ViewModels.Column;

public enum BandType
{
    LivePriceBand,
    PremiumsBand,
    ManualPriceBand,
    ChatPriceBand,
    ChangeOnClose
}

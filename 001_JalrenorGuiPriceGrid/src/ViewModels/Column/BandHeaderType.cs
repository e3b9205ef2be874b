/*
 * Kinds of band header: tenor, live price or manual price.
 */
namespace Jalrenor.Gui.PriceGrid.ViewModels.Column;

public enum BandHeaderType
{
    TenorBandHeader,
    LivePriceHeader,
    ManualPriceHeader
}

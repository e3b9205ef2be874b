/*
 * Declares the kinds of bands and columns used in the daily pricing grid, and an interface that
 * reports a band's kind.
 */
namespace Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;

public enum BandType
{
    OverridesBand,
    TradeableSwitchBand,
    EfpBand,
    LivePriceBand
}

public enum ColumnType
{
    Tenor,
    LivePrice,
    ManualPrice,
    Margin,
    Tradeable,
    Efp
}

public interface IBandInfo
{
    BandType BandType { get; }
}

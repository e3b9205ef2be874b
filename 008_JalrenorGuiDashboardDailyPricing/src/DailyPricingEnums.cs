/*
 * Enums for band header types and price direction; None is PriceDirection's default.
 */
namespace Jalrenor.Gui.Dashboard.DailyPricing;

public enum BandHeaderType
{
    TenorHeader,
    
    ManualCurveHeader,

    TenorPremiumsHeader,

    LivePriceHeader
}

public enum PriceDirection
{
    None,

    Up,

    Down
}

namespace Jalrenor.Gui.Common.PriceGrid;

/// <summary>
/// The kind of tenor a grid row shows: the markets grid builds annual, quarterly and monthly
/// rows, the daily pricing grid daily and weekly rows.
/// </summary>
public enum RowTenorType
{
    Annual,
    Quarterly,
    Monthly,
    DailyTenor,
    WeeklyTenor
}

using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.GridBuilder;

/// <summary>
/// Service that provides
/// - the number of days after a particular date given a number of business days,
/// - business days for each price represented by the passed in price rows.
/// </summary>
public interface ICalendarService : IDisposable
{
    /// <summary>
    /// Sets business days for each price represented by the passed in price rows.
    /// </summary>
    /// <param name="priceRows">Daily price rows</param>
    void ApplyBusinessDays(IList<DailyPriceRowViewModel> priceRows);

    /// <summary>
    /// Returns the number of days after a particular date given a number of business days.
    /// </summary>
    /// <param name="startDate">Start date</param>
    /// <param name="priceCount">Number of business days</param>
    int GetDayCountIncludingNonBusinessDays(DateTime startDate, int priceCount);
}

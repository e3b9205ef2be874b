/*
 * Counts days forward to the next given weekday, and returns a full week, 7, when the start
 * already falls on it. Example: Friday to Monday gives 3.
 */
using System;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.GridBuilder;

internal class DayOfWeekCalculator : IDayOfWeekCalculator
{
    private const int DayCount = 7;

    public int GetDaysToNextDayOfWeek(DateTime startDate, DayOfWeek dayOfWeek)
    {
        if (startDate.DayOfWeek == dayOfWeek)
        {
            return DayCount;
        }

        var date = startDate;
        var count = 0;

        while (date.DayOfWeek != dayOfWeek)
        {
            date = date.AddDays(1);
            count++;
        }

        return count;

    }
}

/*
 * Returns the number of days from a start date to the next occurrence of a given day of the week.
 */
namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.GridBuilder;

public interface IDayOfWeekCalculator
{
    int GetDaysToNextDayOfWeek(DateTime startDate, DayOfWeek dayOfWeek);
}

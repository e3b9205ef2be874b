/*
 * Gives today's local date, moved back to Friday at weekends: Saturday less one day, Sunday less
 * two days. Holidays are not taken into account.
 */
namespace Jalrenor.Gui.Common.Services;

public class CurrentBusinessDateProvider(TimeProvider clock) : ICurrentBusinessDateProvider
{
    public DateTime CurrentDate
    {
        get
        {
            var today = clock.GetLocalNow().Date;
            return today.DayOfWeek switch
            {
                DayOfWeek.Saturday => today.AddDays(-1),
                DayOfWeek.Sunday => today.AddDays(-2),
                _ => today
            };
        }
    }
}

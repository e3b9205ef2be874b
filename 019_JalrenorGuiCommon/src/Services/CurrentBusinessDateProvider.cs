namespace Jalrenor.Gui.Common.Services;

public class CurrentBusinessDateProvider : ICurrentBusinessDateProvider
{
    public DateTime CurrentDate
    {
        get
        {
            var today = DateTime.Today;
            return today.DayOfWeek switch
            {
                DayOfWeek.Saturday => today.AddDays(-1),
                DayOfWeek.Sunday => today.AddDays(-2),
                _ => today
            };
        }
    }
}

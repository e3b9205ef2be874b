/*
 * Generates a list of tenors between two dates, which can optionally start with a weekly tenor.
 */
using Jalrenor.DataContracts;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Services.GridBuilder;

public interface IDailyTenorSequenceGenerator
{
    List<ITenor> GetTenorSequence(DateTime startDate, DateTime endDate, bool startWithWeeklyTenor);
}

/*
 * Read-only snapshot of one month's roll: the month, its RollStatus and when it last changed;
 * CanMonthEndRoll decides from such a status whether rolling may start.
 */
namespace Jalrenor.DataContracts;

public class MonthEndRollStatus
{
    public MonthEndRollStatus(DateOnly rollMonth, RollStatus rollStatus, DateTime lastUpdated)
    {
        RollMonth = rollMonth;
        RollStatus = rollStatus;
        LastUpdated = lastUpdated;
    }

    /// <summary>First day of the month being rolled.</summary>
    public DateOnly RollMonth { get; }
    public RollStatus RollStatus { get; }
    public DateTime LastUpdated { get; }
}

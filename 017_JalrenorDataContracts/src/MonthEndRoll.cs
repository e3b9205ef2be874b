namespace Jalrenor.DataContracts;

/// <summary>Request to roll (or, with IsResetMonthEndRoll, reset the roll of) the current month.</summary>
public class MonthEndRoll
{
    public MonthEndRoll(int id, bool isManualRoll, bool isResetMonthEndRoll)
    {
        Id = id;
        IsManualRoll = isManualRoll;
        IsResetMonthEndRoll = isResetMonthEndRoll;
    }

    public int Id { get; }
    public bool IsManualRoll { get; }
    public bool IsResetMonthEndRoll { get; }
}

using Jalrenor.DataContracts;
using Jalrenor.DataContracts.DerivedCurves;

namespace Jalrenor.ServiceContracts.MonthEndRoll;

/// <summary>
/// The month-end roll of a month runs in that month, once: it may start while the month has not
/// been rolled yet, was reset, or its last roll failed. Rolling drops every manual curve's tenors
/// up to the roll month, and flat price curves take the price of their anchor reference curve.
/// </summary>
public class MonthEndRollValidationService : IMonthEndRollValidationService
{
    private static readonly RollStatus[] RollableStatuses =
    [
        RollStatus.NotStarted, RollStatus.Reset, RollStatus.RollFailed, RollStatus.ManualRollFailed, RollStatus.AutoRollFailed
    ];

    public DateOnly GetCurrentRollMonth(DateTime currentDate) => new(currentDate.Year, currentDate.Month, DateTime.DaysInMonth(currentDate.Year, currentDate.Month));

    public bool CanMonthEndRoll(DateOnly rollMonth, RollStatus rollStatus, DateTime currentDate)
        => RollableStatuses.Contains(rollStatus) && GetCurrentRollMonth(currentDate) == rollMonth;

    /// <summary>For example, a window of 3 for January allows 29, 30 and 31 January.</summary>
    public bool CanMonthEndRoll(DateOnly rollMonth, RollStatus rollStatus, DateTime currentDate, int rollWindow)
        => CanMonthEndRoll(rollMonth, rollStatus, currentDate)
           && DateOnly.FromDateTime(currentDate) >= rollMonth.AddDays(1 - rollWindow);

    /// <summary>A flat price curve fails with more than 1 override.</summary>
    public List<string> ValidateFlatPriceCurves(List<ManualCurveDefinition<MonthlyTenor>> manualCurveDefinitions)
        => manualCurveDefinitions
           .Where(curve => curve.Overrides.Count > 1)
           .Select(curve => curve.Name)
           .ToList();

    /// <summary>A manual curve fails with 3 or less overrides.</summary>
    public List<string> ValidateManualCurvesLength(List<ManualCurveDefinition<MonthlyTenor>> manualCurveDefinitions)
    {
        return manualCurveDefinitions
               .Where(curve => curve.Overrides.Count <= 3)
               .Select(curve => curve.Name)
               .ToList();
    }
}

using Jalrenor.DataContracts;
using Jalrenor.DataContracts.DerivedCurves;

namespace Jalrenor.ServiceContracts.MonthEndRoll;

public interface IMonthEndRollValidationService
{
    /// <summary>The month (its last day) the month-end roll on the given date belongs to.</summary>
    DateOnly GetCurrentRollMonth(DateTime currentDate);

    /// <summary>True when the roll month can be rolled on the given date, on any day of the month.</summary>
    bool CanMonthEndRoll(DateOnly rollMonth, RollStatus rollStatus, DateTime currentDate);

    /// <summary>True when the roll month can be rolled on the given date, within its last rollWindow days.</summary>
    bool CanMonthEndRoll(DateOnly rollMonth, RollStatus rollStatus, DateTime currentDate, int rollWindow);

    /// <summary>Names of the curves the roll sets to a flat price that fail its check.</summary>
    List<string> ValidateFlatPriceCurves(List<ManualCurveDefinition<MonthlyTenor>> manualCurveDefinitions);

    /// <summary>Names of the manual curves with too few overrides for the roll.</summary>
    List<string> ValidateManualCurvesLength(List<ManualCurveDefinition<MonthlyTenor>> manualCurveDefinitions);
}

namespace Jalrenor.DataContracts.DerivedCurves;

/// <summary>An update of a monthly or a daily manual curve; exactly one of the two definitions is set.</summary>
public class DerivedCurveDefinition
{
    public DerivedCurveDefinition(DerivedCurveDefinition<MonthlyTenor> monthlyDefinition, EntityStatus status = EntityStatus.Active)
    {
        MonthlyDefinition = monthlyDefinition;
        Status = status;
    }

    public DerivedCurveDefinition(DerivedCurveDefinition<DailyTenor> dailyDefinition, EntityStatus status = EntityStatus.Active)
    {
        DailyDefinition = dailyDefinition;
        Status = status;
    }

    public DerivedCurveDefinition<MonthlyTenor>? MonthlyDefinition { get; init; }
    public DerivedCurveDefinition<DailyTenor>? DailyDefinition { get; init; }
    public EntityStatus Status { get; init; }
}

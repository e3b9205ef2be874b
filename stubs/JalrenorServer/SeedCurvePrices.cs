// Stand-in for the backend server: seeded mid prices of one price curve.
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.DerivedCurves;

namespace JalrenorServer;

public class SeedCurvePrices
{
    public LinkedCurve Curve { get; set; }

    /// <summary>The monthly curve whose mids the daily EFP narratives are added to (the curve itself when null).</summary>
    public LinkedCurve EfpCurve { get; set; }
    public List<CurvePoint<MonthlyTenor>> Monthly { get; set; } = [];
    public List<CurvePoint<DailyTenor>> Daily { get; set; } = [];
}

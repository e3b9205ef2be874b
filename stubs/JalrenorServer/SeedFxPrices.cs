// Stand-in for the backend server: seeded monthly mids of one FX curve.
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.DerivedCurves;

namespace JalrenorServer;

public class SeedFxPrices
{
    public int FxCurveId { get; set; }
    public List<CurvePoint<MonthlyTenor>> Monthly { get; set; } = [];
}

/*
 * Groups what describes one pricing band. The linked curve and name are fixed at creation through
 * init. The curve group, daily manual curve definition and publisher tenor premium can be replaced
 * later.
 */
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;

namespace Jalrenor.Gui.Dashboard.DailyPricing.Models
{
    public class BandInfoDetails
    {
        public LinkedCurve LinkedCurve { get; init; }
        public CurveGroup CurveGroup { get; set; }
        public string Name { get; init; }
        public ManualCurveDefinition<Jalrenor.DataContracts.DailyTenor> DailyCurveDefinition { get; set; }
        public PublisherTenorPremium PublisherTenorPremium { get; set; }
    }
}

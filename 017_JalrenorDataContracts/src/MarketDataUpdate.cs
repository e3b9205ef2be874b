using Jalrenor.DataContracts.Curve;

namespace Jalrenor.DataContracts
{
    /// <summary>
    /// A batch of curve publications sent together.
    /// </summary>
    public class MarketDataUpdate
    {
        public List<PriceCurve> PriceCurves { get; set; } = new List<PriceCurve>();
        public List<FxPriceCurve> FxPriceCurves { get; set; } = new List<FxPriceCurve>();
        public DateTime Timestamp { get; set; }
    }
}

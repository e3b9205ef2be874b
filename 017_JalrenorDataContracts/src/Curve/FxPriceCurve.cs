/*
 * Mutable publication of an FX curve's live monthly prices, together with its publisher, timestamp
 * and tradeable, visible and stale flags.
 */
namespace Jalrenor.DataContracts.Curve
{
    /// <summary>
    /// One publication of an FX curve's live prices.
    /// </summary>
    public class FxPriceCurve
    {
        public int Id { get; set; }
        public string ProductName { get; set; }
        public int PublisherId { get; set; }
        public string Publisher { get; set; }
        public DateTime Timestamp { get; set; }
        public bool Tradeable { get; set; }
        public bool IsVisible { get; set; }
        public bool Stale { get; set; }
        /// <summary>
        /// Starts as an empty TenorPrices rather than null.
        /// </summary>
        public TenorPrices<MonthlyTenor> MonthlyPrices { get; set; } = new TenorPrices<MonthlyTenor>();
    }
}

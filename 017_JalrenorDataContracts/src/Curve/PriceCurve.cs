/*
 * Mutable publication of a price curve's live prices, with one TenorPrices for each granularity
 * from daily through annual, plus a timestamp and a validity indicator.
 */
namespace Jalrenor.DataContracts.Curve
{
    /// <summary>
    /// One publication of a price curve's live prices.
    /// </summary>
    public class PriceCurve
    {
        public int Id { get; set; }
        public DateTime Timestamp { get; set; }
        public ValidityIndicator Validity { get; set; }
        /// <summary>
        /// Each granularity starts as an empty TenorPrices, so a level with no prices has empty
        /// lists rather than null.
        /// </summary>
        public TenorPrices<DailyTenor> DailyPrices { get; set; } = new TenorPrices<DailyTenor>();
        public TenorPrices<WeeklyTenor> WeeklyPrices { get; set; } = new TenorPrices<WeeklyTenor>();
        public TenorPrices<MonthlyTenor> MonthlyPrices { get; set; } = new TenorPrices<MonthlyTenor>();
        public TenorPrices<QuarterlyTenor> QuarterlyPrices { get; set; } = new TenorPrices<QuarterlyTenor>();
        public TenorPrices<AnnualTenor> AnnualPrices { get; set; } = new TenorPrices<AnnualTenor>();
    }
}

namespace Jalrenor.DataContracts.Curve
{
    /// <summary>
    /// One publication of a price curve's live prices.
    /// </summary>
    public class PriceCurve
    {
        public int Id { get; set; }
        public DateTime Timestamp { get; set; }
    }
}

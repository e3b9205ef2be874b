namespace Jalrenor.DataContracts;

/// <summary>A curve the server could not price after an update.</summary>
public class PricingFailure
{
    public int PriceCurveId { get; init; }
    public string Reason { get; init; } = "";
    public int? RelatedCurveId { get; init; }
    public string Details { get; init; } = "";
}

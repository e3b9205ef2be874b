namespace Jalrenor.DataContracts.Curve;

/// <summary>Prices by tenor; the lists are index-aligned with Tenors.</summary>
public class TenorPrices<T> where T : ITenor
{
    public List<T> Tenors { get; init; } = [];
    public List<double?> MidPrices { get; init; } = [];
    public List<double?> BidPrices { get; init; } = [];
    public List<double?> AskPrices { get; init; } = [];
    public List<double?> PrevClosePrices { get; init; } = [];

    /// <summary>Mid minus previous close per tenor; null where either is missing.</summary>
    public List<double?> ChangeOnDayPrices()
        => MidPrices.Select((mid, i) => i < PrevClosePrices.Count ? mid - PrevClosePrices[i] : null).ToList();
}

namespace Jalrenor.DataContracts.Curve;

/// <summary>Values a curve sets in place of its product's; null means the product's value applies.</summary>
public class PriceCurveDefinitionOverride
{
    public PriceCurveDefinitionOverride(UnitOfMeasure? unitOfMeasure, Density? density, int? currencyDenominationFactor, int? lotSize, int? currency)
    {
        UnitOfMeasure = unitOfMeasure;
        Density = density;
        CurrencyDenominationFactor = currencyDenominationFactor;
        LotSize = lotSize;
        Currency = currency;
    }

    public UnitOfMeasure? UnitOfMeasure { get; init; }
    public Density? Density { get; init; }
    public int? CurrencyDenominationFactor { get; init; }
    public int? LotSize { get; init; }

    /// <summary>Currency code Id.</summary>
    public int? Currency { get; init; }
}

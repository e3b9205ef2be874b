/*
 * Identifiable product that price curves build on: unit, lot size, price step, precision,
 * currency, density, MOC regions and pricing tenor group.
 */
namespace Jalrenor.DataContracts.Curve;

public class ProductDefinition : IIdentifiable
{
    public int Id { get; init; }
    public string Name { get; init; } = "";
    public string Description { get; init; } = "";
    public CurveGroup CurveGroup { get; init; } = new();
    public UnitOfMeasure UnitOfMeasure { get; init; }
    public int LotSize { get; init; }
    public int PriceStep { get; init; }
    public int Precision { get; init; }

    /// <summary>Currency code Id.</summary>
    public int Currency { get; init; }
    public int CurrencyDenominationFactor { get; init; }
    public Density Density { get; init; } = new();
    /// <summary>
    /// Unlike the other properties this has a public setter, so the list can be replaced after
    /// construction.
    /// </summary>
    public List<CurveRegion> MocRegions { get; set; } = [];
    public PricingTenorGroupType PricingTenorGroup { get; init; }
}

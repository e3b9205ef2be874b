/*
 * Price curve definition covering identity, product, region, type, pricing tenor, workflow status,
 * lot and unit settings, and auto activation times. Overrides holds values that replace the
 * product's, and the Override properties below only read through it.
 */
namespace Jalrenor.DataContracts.Curve;

public class PriceCurveDefinition : IIdentifiable
{
    public int Id { get; init; }
    public string Name { get; init; } = "";
    public string Description { get; init; } = "";
    public string? PriceFormula { get; init; }
    public ProductDefinition ProductDefinition { get; init; } = new();
    public CurveRegion CurveRegion { get; init; }
    public CurveType CurveType { get; init; }
    public TenorType PricingTenor { get; init; }
    public EntityStatus Status { get; init; }
    public int? PendingCurveId { get; init; }
    public int? ActionedByUserId { get; init; }
    public int? MarginParentCurveId { get; init; }
    public int? MaxPeriodCount { get; init; }
    public int? AutoActivationHolidayCalendarId { get; init; }
    public TimeOnly? AutoActivationTime { get; init; }
    public TimeOnly? AutoDeactivationTime { get; init; }
    public int DsxLotSize { get; init; }
    public UnitOfMeasure DsxUnitOfMeasure { get; init; }
    public UnitOfMeasure UnitOfMeasure { get; init; }
    public bool ExcludePremiums { get; init; }
    /// <summary>
    /// Defaults to an override with every value null, so each Override property returns null until
    /// one is set.
    /// </summary>
    public PriceCurveDefinitionOverride Overrides { get; init; } = new(null, null, null, null, null);

    public UnitOfMeasure? OverrideUnitOfMeasure => Overrides.UnitOfMeasure;
    public int? OverrideLotSize => Overrides.LotSize;

    /// <summary>Currency code Id of the override.</summary>
    public int? OverrideCurrencyCode => Overrides.Currency;
    public int? OverrideCurrencyDenominationFactor => Overrides.CurrencyDenominationFactor;
    /// <summary>
    /// Null both when Overrides has no Density and when the density's own value is unset.
    /// </summary>
    public UnitOfMeasure? OverrideDensityUnitOfVolume => Overrides.Density?.UnitOfVolume;
    public double? OverrideDensityFactor => Overrides.Density?.Factor;
}

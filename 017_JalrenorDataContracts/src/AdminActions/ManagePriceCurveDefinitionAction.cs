/*
 * Immutable request to create or update a price curve definition, carrying the editable fields of
 * a definition as constructor arguments copied unchanged into get-only properties. OperationType
 * says whether it creates or updates, CurveType is the admin curve type, and PriceCurveType is the
 * curve's own CurveType. Nullable arguments leave the matching setting unset, and Overrides groups
 * the product-level values the curve replaces.
 */
using Jalrenor.DataContracts.Curve;

namespace Jalrenor.DataContracts.AdminActions;

/// <summary>Creates or updates a price curve definition (a draft until approved).</summary>
public class ManagePriceCurveDefinitionAction
{
    /// <summary>
    /// No argument has a default, so adding a field means changing every caller; nothing is
    /// validated or cross-checked here.
    /// </summary>
    public ManagePriceCurveDefinitionAction(OperationType operationType,
                                            AdminCurveType curveType,
                                            int priceCurveDefinitionId,
                                            string name,
                                            string description,
                                            int productDefinitionId,
                                            CurveRegion curveRegion,
                                            CurveType priceCurveType,
                                            UnitOfMeasure dsxUnitOfMeasure,
                                            int dsxLotSize,
                                            string? priceFormula,
                                            bool excludePremiums,
                                            ExternalSource? externalSource,
                                            string? externalCurveMapReference,
                                            int? maxPeriodCount,
                                            PriceCurveDefinitionOverride overrides,
                                            TimeOnly? autoActivationTime,
                                            TimeOnly? autoDeactivationTime,
                                            int? autoActivationHolidayCalendarId)
    {
        OperationType = operationType;
        CurveType = curveType;
        PriceCurveDefinitionId = priceCurveDefinitionId;
        Name = name;
        Description = description;
        ProductDefinitionId = productDefinitionId;
        CurveRegion = curveRegion;
        PriceCurveType = priceCurveType;
        DsxUnitOfMeasure = dsxUnitOfMeasure;
        DsxLotSize = dsxLotSize;
        // Null means the curve has no price formula.
        PriceFormula = priceFormula;
        ExcludePremiums = excludePremiums;
        // ExternalSource and ExternalCurveMapReference are nullable and stored independently;
        // nothing here requires them to be set together.
        ExternalSource = externalSource;
        ExternalCurveMapReference = externalCurveMapReference;
        MaxPeriodCount = maxPeriodCount;
        // Stored as given without any check.
        Overrides = overrides;
        // Activation and deactivation times are independent nullable values with no ordering check
        // between them.
        AutoActivationTime = autoActivationTime;
        AutoDeactivationTime = autoDeactivationTime;
        AutoActivationHolidayCalendarId = autoActivationHolidayCalendarId;
    }

    public OperationType OperationType { get; }
    public AdminCurveType CurveType { get; }
    public int PriceCurveDefinitionId { get; }
    public string Name { get; }
    public string Description { get; }
    public int ProductDefinitionId { get; }
    public CurveRegion CurveRegion { get; }
    public CurveType PriceCurveType { get; }
    public UnitOfMeasure DsxUnitOfMeasure { get; }
    public int DsxLotSize { get; }
    public string? PriceFormula { get; }
    public bool ExcludePremiums { get; }
    public ExternalSource? ExternalSource { get; }
    public string? ExternalCurveMapReference { get; }
    public int? MaxPeriodCount { get; }
    public PriceCurveDefinitionOverride Overrides { get; }
    public TimeOnly? AutoActivationTime { get; }
    public TimeOnly? AutoDeactivationTime { get; }
    public int? AutoActivationHolidayCalendarId { get; }
}

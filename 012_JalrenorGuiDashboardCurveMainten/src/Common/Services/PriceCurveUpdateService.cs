/*
 * Turns the editor's curve view model into a ManagePriceCurveDefinitionAction and sends it through
 * the injected action service, for both creating and updating a definition. Both public methods
 * build the action in GetAction, which reads optional values only where the matching
 * ManualCurveOptionalFlags entry is set, so the flags filled by PriceCurveTransformer or the
 * editor decide what is sent. The returned observable is whatever the action service returns, with
 * the scheduler passed on unchanged.
 */
using System.Reactive.Concurrency;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.AdminActions;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Dashboard.Common.Services.AdminActions;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services;

public class PriceCurveUpdateService : IPriceCurveUpdateService
{
    readonly IManagePriceCurveDefinitionActionService _actionService;

    public PriceCurveUpdateService(IManagePriceCurveDefinitionActionService actionService)
    {
        _actionService = actionService;
    }

    /// <summary>
    /// Create passes no definition id, so GetAction's default of 0 is used.
    /// </summary>
    public IObservable<AdminApiActionCompleted> CreatePriceCurveDefinition(PriceCurveViewModel priceCurve, AdminCurveType adminCurveType, string priceFormula, 
        ManualCurveOptionalFlags optionalFlags, IScheduler scheduler)
    {
        ManagePriceCurveDefinitionAction action = GetAction(priceCurve, adminCurveType, optionalFlags, OperationType.Create, priceFormula);
        return _actionService.Update(action, scheduler);
    }

    public IObservable<AdminApiActionCompleted> UpdatePriceCurveDefinition(PriceCurveViewModel priceCurve, AdminCurveType adminCurveType, string priceFormula,
        ManualCurveOptionalFlags optionalFlags, int priceCurveDefinitionId, IScheduler scheduler)
    {
        ManagePriceCurveDefinitionAction action = GetAction(priceCurve, adminCurveType, optionalFlags, OperationType.Update, priceFormula, priceCurveDefinitionId);
        return _actionService.Update(action, scheduler);
    }

    /// <summary>
    /// A flag that is off sends null even if the view model still holds a value from earlier
    /// editing.
    /// </summary>
    static ManagePriceCurveDefinitionAction GetAction(PriceCurveViewModel priceCurve, AdminCurveType adminCurveType, ManualCurveOptionalFlags optionalFlags, 
        OperationType operationType, string priceFormula, int priceCurveDefinitionId = 0)
    {
        var overrides = GetPriceCurveDefinitionOverride(priceCurve, optionalFlags);
        int? maxPeriodCount = !optionalFlags.ApplyMaxPeriodCount ? null : priceCurve.MaxPeriodCount;

        // ProductDefinition, CurveRegion, CurveType, DsxUnitOfMeasure and DsxLotSize are read
        // without null checks, so each must be set, or building the action throws; IncludePremiums
        // is negated back into the stored exclude flag.
        var action = new ManagePriceCurveDefinitionAction(operationType,
            adminCurveType,
            priceCurveDefinitionId,
            priceCurve.Name,
            priceCurve.Description,
            priceCurve.ProductDefinition.Id,
            priceCurve.CurveRegion.Value,
            priceCurve.CurveType.Value,
            priceCurve.DsxUnitOfMeasure.Value,
            priceCurve.DsxLotSize!.Value,
            priceFormula,
            !priceCurve.IncludePremiums,
            priceCurve.ExternalSource,
            priceCurve.ExternalCurveMapReference,
            maxPeriodCount,
            overrides,
            (TimeOnly?)null,
            (TimeOnly?)null,
            (int?)null
        );
        return action;
    }

    static PriceCurveDefinitionOverride GetPriceCurveDefinitionOverride(PriceCurveViewModel priceCurve, ManualCurveOptionalFlags optionalFlags)
    {
        UnitOfMeasure? overrideUnitOfMeasure = !optionalFlags.ApplyOverrideUnitOfMeasure ? null : priceCurve.OverrideUnitOfMeasure;
        // Density is sent only when its flag is on and a unit is chosen, and the factor may still
        // be null.
        Density? overrideDensity = optionalFlags.ApplyOverrideDensity && priceCurve.OverrideDensityUnitOfVolume != null
            ? new Density(priceCurve.OverrideDensityUnitOfVolume.Value, priceCurve.OverrideDensityFactor)
            : null;
        int? currencyDenominationFactor = !optionalFlags.ApplyOverrideCurrencyDenominationFactor ? null : priceCurve.OverrideCurrencyDenominationFactor;
        int? lotSize = !optionalFlags.ApplyOverrideLotSize ? null : priceCurve.OverrideLotSize;
        // With the currency flag on, OverrideCurrencyCode must be selected, because its Id is read
        // directly.
        int? currencyCodeId = !optionalFlags.ApplyOverrideCurrency ? null : priceCurve.OverrideCurrencyCode!.Id;

        return new PriceCurveDefinitionOverride(overrideUnitOfMeasure, overrideDensity, currencyDenominationFactor, lotSize, currencyCodeId);
    }
}

/*
 * Turns the manual curve editor's values and optional flags into a
 * ManagePriceCurveDefinitionAction and sends it to the action service. Create and update both
 * build the action through GetAction and both call _actionService.Update. They differ only in
 * OperationType and the definition id, which defaults to 0 on create. An override is sent only
 * when its Apply flag is set and is sent as null otherwise.
 */
using System.Reactive.Concurrency;
using Jalrenor.DataContracts.AdminActions;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.AdminActions;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services;

public class ManualPriceCurveUpdateService : IManualPriceCurveUpdateService
{
    private readonly IManagePriceCurveDefinitionActionService _actionService;

    public ManualPriceCurveUpdateService(IManagePriceCurveDefinitionActionService actionService)
    {
        _actionService = actionService;
    }

    public IObservable<AdminApiActionCompleted> UpdateManualPriceCurveDefinition(ManualPriceCurveViewModel priceCurve, ManualCurveOptionalFlags optionalFlags, int priceCurveDefinitionId, IScheduler scheduler)
    {
        var action = GetAction(priceCurve, optionalFlags, OperationType.Update, priceCurveDefinitionId);
        return _actionService.Update(action, scheduler);
    }

    public IObservable<AdminApiActionCompleted> CreateManualPriceCurveDefinition(ManualPriceCurveViewModel priceCurve, ManualCurveOptionalFlags optionalFlags, IScheduler scheduler)
    {
        var action = GetAction(priceCurve, optionalFlags, OperationType.Create);
        // Creation uses the same Update call; the OperationType.Create inside the action is what
        // distinguishes it.
        return _actionService.Update(action, scheduler);
    }

    private static ManagePriceCurveDefinitionAction GetAction(ManualPriceCurveViewModel priceCurve, ManualCurveOptionalFlags optionalFlags, OperationType operationType, int priceCurveDefinitionId = 0)
    {
        var priceCurveDefinitionOverride = GetPriceCurveDefinitionOverride(priceCurve, optionalFlags);

        // For example, with the flag off and MaxPeriodCount 12, the action carries null.
        int? maxPeriodCount = optionalFlags.ApplyMaxPeriodCount ? priceCurve.MaxPeriodCount : null;

        // The required fields are dereferenced with ! and .Value, so name, description, product,
        // region, type, unit and lot size must all be set before calling, or the call throws.
        // IncludePremiums is inverted back into the exclude flag the contract expects.
        return new ManagePriceCurveDefinitionAction(operationType, AdminCurveType.Manual, priceCurveDefinitionId, priceCurve.Name!, priceCurve.Description!, priceCurve.ProductDefinition!.Id,
                                                    priceCurve.CurveRegion!.Value, priceCurve.CurveType!.Value, priceCurve.DsxUnitOfMeasure!.Value, priceCurve.DsxLotSize!.Value, null,
                                                    !priceCurve.IncludePremiums, priceCurve.ExternalSource, priceCurve.ExternalCurveMapReference,
                                                    maxPeriodCount, priceCurveDefinitionOverride, priceCurve.AutoActivationTime, priceCurve.AutoDeactivationTime, priceCurve.AutoActivationHolidayCalendarId);
    }

    private static PriceCurveDefinitionOverride GetPriceCurveDefinitionOverride(ManualPriceCurveViewModel priceCurve, ManualCurveOptionalFlags optionalFlags)
    {
        var unitOfMeasure = optionalFlags.ApplyOverrideUnitOfMeasure ? priceCurve.OverrideUnitOfMeasure : null;

        // A density is sent only when its flag is on and a volume unit is chosen; the factor may
        // still be null. With the flag on but no unit, no density is sent.
        var density         = optionalFlags.ApplyOverrideDensity && priceCurve.OverrideDensityUnitOfVolume != null ? new Density(priceCurve.OverrideDensityUnitOfVolume.Value, priceCurve.OverrideDensityFactor) : null;

        int? currencyDenominationFactor = optionalFlags.ApplyOverrideCurrencyDenominationFactor ? priceCurve.OverrideCurrencyDenominationFactor : null;
        int? lotSize                    = optionalFlags.ApplyOverrideLotSize ? priceCurve.OverrideLotSize : null;
        // The override is sent as the Id of the selected currency entry, and with the flag on it
        // relies on an entry being selected.
        int? currencyId                 = optionalFlags.ApplyOverrideCurrency ? priceCurve.OverrideCurrencyCode!.Id : null;

        return new PriceCurveDefinitionOverride(unitOfMeasure, density, currencyDenominationFactor, lotSize, currencyId);
    }
}

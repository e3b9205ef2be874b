/*
 * Creates or updates a price curve definition from a view model, an admin curve type, a price
 * formula and manual curve optional flags on a scheduler the caller chooses; each call returns a
 * stream of admin API completion results.
 */
using System;
using System.Reactive.Concurrency;
using Jalrenor.DataContracts.AdminActions;
using Jalrenor.Gui.Dashboard.Common.Services.AdminActions;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Common.ViewModels;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services;

public interface IPriceCurveUpdateService
{
    IObservable<AdminApiActionCompleted> CreatePriceCurveDefinition(PriceCurveViewModel priceCurve, AdminCurveType adminCurveType, string priceFormula, ManualCurveOptionalFlags optionalFlags, IScheduler scheduler);

    /// <summary>
    /// Differs from create only in the priceCurveDefinitionId that names the definition being
    /// updated.
    /// </summary>
    IObservable<AdminApiActionCompleted> UpdatePriceCurveDefinition(PriceCurveViewModel priceCurve, AdminCurveType adminCurveType, string priceFormula, ManualCurveOptionalFlags optionalFlags, int priceCurveDefinitionId, IScheduler scheduler);
}

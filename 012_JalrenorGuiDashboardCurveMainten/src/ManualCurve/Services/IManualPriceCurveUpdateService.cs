/*
 * Updates or creates a manual price curve definition from its view model and optional flags on a
 * scheduler the caller chooses; each call returns a stream of admin API completion results.
 */
using System;
using System.Reactive.Concurrency;
using Jalrenor.Gui.Dashboard.Common.Services.AdminActions;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ManualCurve.Services;

public interface IManualPriceCurveUpdateService
{
    /// <summary>
    /// Only update takes a priceCurveDefinitionId; create has no id.
    /// </summary>
    IObservable<AdminApiActionCompleted> UpdateManualPriceCurveDefinition(ManualPriceCurveViewModel priceCurve,
        ManualCurveOptionalFlags optionalFlags, int priceCurveDefinitionId, IScheduler scheduler);

    IObservable<AdminApiActionCompleted> CreateManualPriceCurveDefinition(
        ManualPriceCurveViewModel priceCurve,
        ManualCurveOptionalFlags optionalFlags,
        IScheduler scheduler);
}

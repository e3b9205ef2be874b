/*
 * The create and update calls take only a scheduler, so the curve data comes from implementation
 * state; both stream admin action completions.
 */
using System;
using System.Reactive.Concurrency;
using Jalrenor.Gui.Dashboard.Common.Services.AdminActions;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Common.Services;

public interface ICurveUpdateService
{
    IObservable<AdminApiActionCompleted> CreatePriceCurveDefinition(IScheduler scheduler);

    IObservable<AdminApiActionCompleted> UpdatePriceCurveDefinition(IScheduler scheduler);
}

/*
 * Deletes or cancels a curve identified by its id and admin curve type on a scheduler the caller
 * chooses; each call returns a stream of admin API completion results.
 */
using System;
using System.Reactive.Concurrency;
using Jalrenor.DataContracts.AdminActions;
using Jalrenor.Gui.Dashboard.Common.Services.AdminActions;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Services;

public interface ICurveDeletionService
{
    IObservable<AdminApiActionCompleted> DeleteCurve(int curveId, AdminCurveType curveType, IScheduler scheduler);

    IObservable<AdminApiActionCompleted> CancelCurve(int curveId, AdminCurveType curveType, IScheduler scheduler);
}

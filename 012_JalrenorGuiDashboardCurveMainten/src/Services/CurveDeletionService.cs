/*
 * Turns delete and cancel requests into curve workflow actions: DeleteCurve sends MarkForDelete
 * and CancelCurve sends CancelDraft for the given curve id and type. Both pass the action and the
 * caller's scheduler to the workflow action service's Update and return its observable unchanged,
 * so when the request runs and how its result arrives depend on that service.
 */
using System.Reactive.Concurrency;
using Jalrenor.DataContracts.AdminActions;
using Jalrenor.Gui.Dashboard.Common.Services.AdminActions;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Services;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Services;

internal class CurveDeletionService : ICurveDeletionService
{
    private readonly ICurveWorkflowActionService _actionService;

    public CurveDeletionService(ICurveWorkflowActionService actionService)
    {
        _actionService = actionService;
    }

    public IObservable<AdminApiActionCompleted> DeleteCurve(int curveId, AdminCurveType curveType,
        IScheduler scheduler)
    {
        var workflowAction = new CurveWorkflowAction(WorkflowOperationType.MarkForDelete, curveType, curveId);
        return _actionService.Update(workflowAction, scheduler);
    }

    public IObservable<AdminApiActionCompleted> CancelCurve(int curveId, AdminCurveType curveType,
        IScheduler scheduler)
    {
        var workflowAction = new CurveWorkflowAction(WorkflowOperationType.CancelDraft, curveType, curveId);
        return _actionService.Update(workflowAction, scheduler);
    }
}

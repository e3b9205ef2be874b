/*
 * Turns approval rows into curve workflow actions and sends them as one batch through the workflow
 * action service, returning its completion observable. Each row's item type picks the admin curve
 * type, and its status picks approve or reject. Any other item type or status throws
 * InvalidOperationException.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Enum;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.ViewModels;
using Jalrenor.Gui.Dashboard.Common.Services.AdminActions;
using Jalrenor.DataContracts.AdminActions;
using System.Reactive.Concurrency;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Services;

public class CurveApprovalsUpdateService : ICurveApprovalsUpdateService
{
    private ICurveWorkflowActionService _actionService;

    public CurveApprovalsUpdateService(ICurveWorkflowActionService actionService)
    {
        _actionService = actionService;
    }

    public IObservable<AdminApiActionCompleted> UpdateCurveApprovals(IList<CurveApprovalItem>? items, IScheduler scheduler)
    {
        // ToList builds every action before the service is called, so one unmappable item throws
        // here and nothing is sent. Null items send an empty list.
        var actions = (items ?? []).Select(GetAction).ToList();
        return _actionService.Update(actions, scheduler);
    }

    /// <summary>
    /// Example: a Calculated item in RejectionPending with Id 42 becomes a Reject action for a
    /// Formula curve with id 42, while the same item in ApprovalRequired throws.
    /// </summary>
    private static CurveWorkflowAction GetAction(CurveApprovalItem item)
    {
        var type = item.ItemType switch
        {
            CurveApprovalItemType.Manual => AdminCurveType.Manual,
            CurveApprovalItemType.Fx => AdminCurveType.Fx,
            CurveApprovalItemType.Calculated => AdminCurveType.Formula,
            _ => throw new InvalidOperationException($"Unsupported CurveApprovalItemType {item.ItemType}")
        };

        return item.Status switch
        {
            CurveApprovalStatus.ApprovalPending => new CurveWorkflowAction(WorkflowOperationType.Approve, type, item.Id),
            CurveApprovalStatus.RejectionPending => new CurveWorkflowAction(WorkflowOperationType.Reject, type, item.Id),
            _ => throw new InvalidOperationException("Invalid CurveApprovalStatus")
        };
    }
}

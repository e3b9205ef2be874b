/*
 * The workflow steps a CurveWorkflowAction can apply to a curve.
 */
namespace Jalrenor.DataContracts.AdminActions;

public enum WorkflowOperationType
{
    Approve,
    Reject,
    MarkForDelete,
    CancelDraft
}

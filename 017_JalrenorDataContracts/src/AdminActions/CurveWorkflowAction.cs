/*
 * Immutable request naming the workflow operation to apply to one curve, which is identified by
 * its admin curve type and Id, all fixed at construction.
 */
namespace Jalrenor.DataContracts.AdminActions;

/// <summary>Moves a curve through the approval workflow.</summary>
public class CurveWorkflowAction
{
    public CurveWorkflowAction(WorkflowOperationType operationType, AdminCurveType curveType, int curveId)
    {
        OperationType = operationType;
        CurveType = curveType;
        CurveId = curveId;
    }

    public WorkflowOperationType OperationType { get; }
    public AdminCurveType CurveType { get; }
    public int CurveId { get; }
}

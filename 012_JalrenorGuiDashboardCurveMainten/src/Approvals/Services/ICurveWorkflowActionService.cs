/*
 * Separate admin action service type for CurveWorkflowAction, so it can be injected on its own.
 */
using Jalrenor.DataContracts.AdminActions;
using Jalrenor.Gui.Dashboard.Common.Services.AdminActions;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Services;

public interface ICurveWorkflowActionService : IAdminApiActionService<CurveWorkflowAction>
{
}

/*
 * Immutable pair of curve id and user name, compared by value as a record.
 */
namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Services;

public record CurveApprovalNavigationParams(int Id, string UserName);

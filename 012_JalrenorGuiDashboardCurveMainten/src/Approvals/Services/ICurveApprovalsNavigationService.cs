/*
 * Contract for moving between the approvals list and a manual curve draft. ManualCurveDraftParams
 * holds the draft's parameters and is null when none are set.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Services;

public interface ICurveApprovalsNavigationService
{
    INavigationViewModel? ViewModel { get; }
    void NavigateToApprovals();
    void NavigateToManualCurveDraft(int id, string userName);
    void NavigateBack();
    CurveApprovalNavigationParams? ManualCurveDraftParams { get; }
}

/*
 * Moves between the curve approvals page and the manual curve draft page. The toolbar and
 * navigation menu are disabled while the draft page is open and re-enabled on the way back.
 */
using Jalrenor.Gui.Dashboard.Common.Services.Navigation;
using Jalrenor.Gui.Dashboard.Common.Services.ToolBar;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Services;

internal class CurveApprovalsNavigationService : ICurveApprovalsNavigationService
{
    public INavigationViewModel ViewModel { get; }

    private readonly INavigationMenuEnabledService _navigationMenuEnabledService;

    private readonly ICurveApprovalsToolBarService _toolBarService;

    public CurveApprovalsNavigationService(INavigationMenuEnabledService navigationMenuEnabledService, ICurveApprovalsToolBarService toolBarService, INavigationViewModel viewModel)
    {
        _navigationMenuEnabledService = navigationMenuEnabledService;
        _toolBarService = toolBarService;
        ViewModel = viewModel;
    }

    /// <summary>
    /// Set just before navigating to the draft page, so that page can read the curve id and user
    /// name. It keeps its last value after NavigateBack.
    /// </summary>
    public CurveApprovalNavigationParams ManualCurveDraftParams { get; private set; }

    public void NavigateToApprovals()
    {
        // Enables only the toolbar and leaves the navigation menu's state unchanged.
        _toolBarService.SetToolBarEnabled(true);
        NavigationService.Navigate("CurveApprovalsPage");
    }

    public void NavigateToManualCurveDraft(int id, string userName)
    {
        _toolBarService.SetToolBarEnabled(false);
        _navigationMenuEnabledService.SetNavigationEnabled(false);
        ManualCurveDraftParams = new CurveApprovalNavigationParams(id, userName);
        NavigationService.Navigate("ManualCurveDraftPage");
    }

    public void NavigateBack()
    {
        // Both the toolbar and the navigation menu are restored before going back to the previous
        // page.
        _toolBarService.SetToolBarEnabled(true);
        _navigationMenuEnabledService.SetNavigationEnabled(true);
        NavigationService.GoBack();
    }

    /// <summary>
    /// Resolved from the view model on each use rather than stored.
    /// </summary>
    private INavigationServiceExtension NavigationService => ViewModel.GetNavigationService();
}

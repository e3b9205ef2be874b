/*
 * Connects the curve approvals navigation view to the navigation service, whose own view model it
 * exposes. Once the view signals it has loaded, the service navigates to the approvals screen.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Controllers;

public class CurveApprovalsNavigationController : ICurveApprovalsNavigationController
{
    private readonly ICurveApprovalsNavigationService _navigationService;

    public CurveApprovalsNavigationController(ICurveApprovalsNavigationService navigationService)
    {
        _navigationService = navigationService;
        // The command is assigned on the service's view model, not on a local copy.
        ViewModel.ViewLoadedCommand = new DelegateCommand(OnLoaded);
    }

    public INavigationViewModel ViewModel => _navigationService.ViewModel;

    private void OnLoaded()
    {
        _navigationService.NavigateToApprovals();
    }
}

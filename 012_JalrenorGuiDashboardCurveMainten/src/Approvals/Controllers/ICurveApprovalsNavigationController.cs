/*
 * Contract for a controller that exposes the approvals navigation view model and does no disposal.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Controllers;

public interface ICurveApprovalsNavigationController
{
    INavigationViewModel ViewModel { get; }
}

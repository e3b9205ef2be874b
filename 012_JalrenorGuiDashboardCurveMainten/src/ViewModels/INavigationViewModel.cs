/*
 * Navigation view model with a settable Prism DelegateCommand for when the view loads and an
 * accessor for its navigation service extension.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Services;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;

public interface INavigationViewModel
{
    DelegateCommand ViewLoadedCommand { get; set; }

    INavigationServiceExtension GetNavigationService();
}

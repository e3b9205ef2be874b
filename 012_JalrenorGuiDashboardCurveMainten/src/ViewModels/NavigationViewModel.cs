/*
 * Adds a settable load command to a DevExpress navigation view model and wraps its navigation
 * service in a new NavigationServiceExtension on each call.
 */
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Services;
using Prism.Commands;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;

public class NavigationViewModel : DevExpress.Mvvm.NavigationViewModelBase, INavigationViewModel
{
    public DelegateCommand ViewLoadedCommand { get; set; }
    public INavigationServiceExtension GetNavigationService() => new NavigationServiceExtension(GetService<DevExpress.Mvvm.INavigationService>());
}

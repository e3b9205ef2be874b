/*
 * Thin wrapper that forwards Navigate and GoBack straight to the wrapped DevExpress navigation
 * service, exposing them through INavigationServiceExtension.
 */
using System.Diagnostics.CodeAnalysis;
using DevExpress.Mvvm;

namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Services;

[ExcludeFromCodeCoverage]
internal class NavigationServiceExtension(INavigationService service) : INavigationServiceExtension
{
    private readonly INavigationService _service = service;

    public void Navigate(string viewType) => _service.Navigate(viewType);

    public void GoBack() => _service.GoBack();
}

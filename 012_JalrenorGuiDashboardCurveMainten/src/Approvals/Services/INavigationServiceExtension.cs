/*
 * Contract for navigating to a view named by a string, plus stepping back.
 */
namespace Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Services;

public interface INavigationServiceExtension
{
    void Navigate(string viewType);
    void GoBack();
}

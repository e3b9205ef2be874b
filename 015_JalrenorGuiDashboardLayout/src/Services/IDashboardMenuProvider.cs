/*
 * Streams flat lists of navigation menu items for the dashboard.
 */
using Jalrenor.Gui.Dashboard.Layout.ViewModels;

namespace Jalrenor.Gui.Dashboard.Layout.Services;

public interface IDashboardMenuProvider
{
    IObservable<IList<NavigationMenuItemViewModel>> MenuItems();
}

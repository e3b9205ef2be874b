/*
 * Streams lists of navigation menu groups through a method call.
 */
using Jalrenor.Gui.Dashboard.Layout.ViewModels;

namespace Jalrenor.Gui.Dashboard.Layout.Services;

public interface IUserPermissionMenuItemsProvider
{
    IObservable<IList<NavigationMenuItemGroupViewModel>> MenuItems();
}

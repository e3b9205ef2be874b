/*
 * Exposes the navigation menu as an observable of group lists.
 */
using Jalrenor.Gui.Dashboard.Layout.ViewModels;

namespace Jalrenor.Gui.Dashboard.Layout.Services;

public interface INavigationMenuItemsProvider
{
    IObservable<IList<NavigationMenuItemGroupViewModel>> MenuItems { get; }
}

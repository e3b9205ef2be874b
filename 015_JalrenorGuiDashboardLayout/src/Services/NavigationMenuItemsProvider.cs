/*
 * Assembles the full navigation menu: the dashboard entries from IDashboardMenuProvider become one
 * Markets group, placed first, followed by the groups from IUserPermissionMenuItemsProvider. Both
 * sources are combined, so the menu is rebuilt whenever either one emits.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using Jalrenor.Gui.Dashboard.Layout.Enum;
using Jalrenor.Gui.Dashboard.Layout.ViewModels;

namespace Jalrenor.Gui.Dashboard.Layout.Services
{
    internal class NavigationMenuItemsProvider : INavigationMenuItemsProvider
    {
        private readonly IDashboardMenuProvider _dashboardMenuProvider;
        private readonly IUserPermissionMenuItemsProvider _userPermissionMenuItemsProvider;

        public NavigationMenuItemsProvider( IDashboardMenuProvider dashboardMenuProvider, IUserPermissionMenuItemsProvider userPermissionMenuItemsProvider )
        {
            _dashboardMenuProvider = dashboardMenuProvider;
            _userPermissionMenuItemsProvider = userPermissionMenuItemsProvider;
        }
        /// <summary>
        /// Each read of this property calls both providers again and returns a new pipeline, so two
        /// reads give two separate pipelines.
        /// </summary>
        public IObservable<IList<NavigationMenuItemGroupViewModel>> MenuItems => GetMenuItems();
        private IObservable<IList<NavigationMenuItemGroupViewModel>> GetMenuItems()
        {
            // The anonymous pair only carries both latest values to the Select; nothing is emitted
            // until each provider has produced a value.
            var groupItemsChanged = _dashboardMenuProvider.MenuItems().CombineLatest( _userPermissionMenuItemsProvider.MenuItems(), ( m, u ) => new { Markets = m, User = u } );

            return groupItemsChanged.Select( items => BuildMenuItems( items.Markets, items.User ) );
        }

        private static IList<NavigationMenuItemGroupViewModel> BuildMenuItems( IList<NavigationMenuItemViewModel> marketItems, IEnumerable<NavigationMenuItemGroupViewModel> userItems )
        {
            var menuItemGroups = new List<NavigationMenuItemGroupViewModel>();
            var marketItemGroup = new NavigationMenuItemGroupViewModel( MenuHeaders.Markets, MenuGroupType.Markets, marketItems );
            menuItemGroups.Add( marketItemGroup );

            // User groups keep their incoming order behind the Markets group.
            menuItemGroups.AddRange( userItems );

            return menuItemGroups;
        }
    }
}

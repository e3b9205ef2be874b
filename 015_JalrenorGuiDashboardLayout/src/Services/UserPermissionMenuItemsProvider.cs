/*
 * Turns the stream of current users from the curve control service into menus of navigation groups
 * based on each user's permissions. Null users are dropped. A user whose permissions
 * UserPermissionsComparer judges equal to the previous one is suppressed. Each user that remains
 * is mapped to a freshly built list, so subscribers get new group instances on every emission.
 * Each group comes from a static factory that sets a header, a MenuGroupType and items, each with
 * a MenuType and a page name string.
 */
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Comparers;
using Jalrenor.Gui.Dashboard.Layout.Enum;
using Jalrenor.Gui.Dashboard.Layout.ViewModels;
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.Extensions;

namespace Jalrenor.Gui.Dashboard.Layout.Services
{
    internal class UserPermissionMenuItemsProvider : IUserPermissionMenuItemsProvider
    {
        private readonly ICurveControlService _curveControlService;

        public UserPermissionMenuItemsProvider(ICurveControlService curveControlService)
        {
            _curveControlService = curveControlService;
        }

        /// <summary>
        /// A change to user fields that the comparer ignores produces no new menu, because
        /// DistinctUntilChanged filters on the comparer's equality alone.
        /// </summary>
        public IObservable<IList<NavigationMenuItemGroupViewModel>> MenuItems()
        {
            return _curveControlService.CurrentUser.Where(user => user is not null)
                .DistinctUntilChanged(new UserPermissionsComparer())
                .Select(GetUserMenuItems);
        }

        /// <summary>
        /// Groups are added in a fixed order: Publication, Fees and Premiums, Curve Maintenance,
        /// Chat Maintenance, Fx, Administration. Fx is always added, so the list is never empty.
        /// For example, a publisher who is neither a curve admin, an fx publisher nor an admin gets
        /// Publication, Fees and Premiums, Chat Maintenance and an Fx group holding only FxPrices.
        /// </summary>
        private static IList<NavigationMenuItemGroupViewModel> GetUserMenuItems(User user)
        {
            List<NavigationMenuItemGroupViewModel> menuItems = new();

            if (user.IsPublisher)
            {
                menuItems.Add(GetPublicationControlsMenu());
                menuItems.Add(GetFeesAndPremiumsMenu());
            }

            // Being an approver alone is enough to get the group; the approver flag is passed on
            // so the approvals item is included.
            if (user.IsCurveAdmin() || user.IsCurveAdminApprover())
                menuItems.Add(GetCurveMaintenanceMenu(user.IsCurveAdminApprover()));

            // IsPublisher is checked a second time here so that the chat group comes after Curve
            // Maintenance and not next to the other publisher groups.
            if (user.IsPublisher)
                menuItems.Add(GetChatMaintenanceMenu());

            menuItems.Add(GetFxPremiumsGroupMenu(user.IsFxPublisher()));

            if (user.IsAdmin)
                menuItems.Add(GetUserAdminMenu());

            return menuItems;
        }

        /// <summary>
        /// The only item in this provider that sets ShowInPreview.
        /// </summary>
        private static NavigationMenuItemGroupViewModel GetPublicationControlsMenu()
        {
            return new NavigationMenuItemGroupViewModel(
                MenuHeaders.Publication, MenuGroupType.PublicationControls,
                new List<NavigationMenuItemViewModel>()
                {
                    new(MenuHeaders.CurveSettings, MenuType.PublicationControls, "PublicationControlPage")
                        { ShowInPreview = true },
                });
        }

        private static NavigationMenuItemGroupViewModel GetFeesAndPremiumsMenu()
        {
            return new NavigationMenuItemGroupViewModel(
                MenuHeaders.FeesAndPremiums, MenuGroupType.FeesAndPremiums,
                new List<NavigationMenuItemViewModel>()
                {
                    new(MenuHeaders.FeesAndPremiums, MenuType.FeesAndPremiums, "PremiumsEditorPage"),
                });
        }

        /// <summary>
        /// For an approver the approvals item comes first, giving five items; for a curve admin who
        /// is not an approver there are four. The separator flag sits on ProductMaintenance, the
        /// last item.
        /// </summary>
        private static NavigationMenuItemGroupViewModel GetCurveMaintenanceMenu(bool isApprover)
        {
            List<NavigationMenuItemViewModel> menuItems = new();

            if (isApprover)
                menuItems.Add(
                    new NavigationMenuItemViewModel(
                        MenuHeaders.CurveApprovals,
                        MenuType.CurveApprovals,
                        "CurveApprovalsNavigationPage"));

            menuItems.AddRange(new[]
            {
                new NavigationMenuItemViewModel(MenuHeaders.ManualCurveMaintenance,
                    MenuType.ManualCurveMaintenance, "ManualCurveMaintenancePage"),
                new NavigationMenuItemViewModel(MenuHeaders.FormulaCurveMaintenance,
                    MenuType.FormulaCurveMaintenance, "FormulaCurveMaintenancePage"),
                new NavigationMenuItemViewModel(MenuHeaders.FxCurveMaintenance, MenuType.FxCurveMaintenance,
                    "FxCurveMaintenancePage"),
                new NavigationMenuItemViewModel(MenuHeaders.ProductMaintenance, MenuType.ProductMaintenance,
                    "ProductMaintenancePage")
                    { ShowSeparator = true },
            });

            return new NavigationMenuItemGroupViewModel(MenuHeaders.CurveMaintenance,
                MenuGroupType.CurveMaintenance, menuItems);
        }

        private static NavigationMenuItemGroupViewModel GetChatMaintenanceMenu()
        {
            return new NavigationMenuItemGroupViewModel(MenuHeaders.ChatMaintenance, MenuGroupType.ChatScraper,
                new List<NavigationMenuItemViewModel>()
                {
                    new(MenuHeaders.ChatBrokerAdmin, MenuType.ChatScraperBrokerAdmin, "ChatScraperBrokersPage"),
                    new(MenuHeaders.ChatMarketAdmin, MenuType.ChatScraperMarketAdmin, "ChatScraperMarketsPage"),
                    new(MenuHeaders.ChatProductAdmin, MenuType.ChatScraperProductAdmin, "ChatScraperProductsPage"),
                    new(MenuHeaders.ChatShortcutsAdmin, MenuType.ChatScraperShortcutsAdmin, "ChatScraperShortcutsPage"),
                    new(MenuHeaders.ChatMessageAdmin, MenuType.ChatScraperMessageAdmin, "ChatScraperMessagesPage"),
                    new(MenuHeaders.ChatPriceSummary, MenuType.ChatPriceSummary, "ChatScraperPriceSummaryPage"),
                });
        }

        /// <summary>
        /// FxPrices is always present; FxPremiums is appended after it, so fx publishers see two
        /// items and other users see one.
        /// </summary>
        private static NavigationMenuItemGroupViewModel GetFxPremiumsGroupMenu(bool isFxPublisher)
        {
            var fxGroupViewModel = new NavigationMenuItemGroupViewModel(
                MenuHeaders.Fx,
                MenuGroupType.Fx,
                new List<NavigationMenuItemViewModel>()
                {
                    new(MenuHeaders.FxPrices, MenuType.FxPrices, "FxPricesPage")
                });
            if (isFxPublisher)
            {
                fxGroupViewModel.MenuItems.Add(new NavigationMenuItemViewModel(MenuHeaders.FxPremiums,
                    MenuType.FxPremiums, "FxPremiumsPage"));
            }

            return fxGroupViewModel;
        }

        /// <summary>
        /// Added last for users with IsAdmin; it holds the user and calendar administration pages.
        /// </summary>
        private static NavigationMenuItemGroupViewModel GetUserAdminMenu()
        {
            return new NavigationMenuItemGroupViewModel(
                MenuHeaders.Administration, MenuGroupType.Admin,
                new List<NavigationMenuItemViewModel>()
                {
                    new(MenuHeaders.UserAdmin, MenuType.UserAdmin, "UserAdminPage"),
                    new(MenuHeaders.CalendarAdmin, MenuType.CalendarAdmin, "CalendarAdminPage"),
                });
        }
    }
}

/*
 * Reacts to a navigation menu selection by telling the toolbar update service, page type by page
 * type, whether each page toolbar should show. The one piece of state it changes besides
 * visibility is the current markets page number.
 */
using Jalrenor.Gui.Dashboard.Layout.Enum;
using Jalrenor.Gui.Dashboard.Layout.ViewModels;

namespace Jalrenor.Gui.Dashboard.Layout.Controllers;

internal sealed partial class NavigationBarViewModelController
{
    /// <summary>
    /// Shows the toolbar of the selected page and hides every other one. A markets page first sets
    /// the current page number, so its toolbar opens on that page.
    /// </summary>
    private void OnSelectedMenuItem(NavigationMenuItemViewModel menuItem)
    {
        // Only Markets items set the page number; a MarketsDaily item leaves the stored page
        // number as it was.
        if (menuItem.MenuType == MenuType.Markets)
        {
            _toolBarUpdateService.SetCurrentMarketsPageNumber(menuItem.PageNumber);
        }

        // There are eighteen calls, one for each MenuType member except FxPrices. Every call runs
        // on each selection, not just the matching one. Adding a page type needs a call here and a
        // matching OnShow subscription in ToolBarMenuViewModelController.
        ShowToolBar(_toolBarUpdateService.ShowMarketsToolBar, menuItem, MenuType.Markets);
        ShowToolBar(_toolBarUpdateService.ShowDailyPricingToolBar, menuItem, MenuType.MarketsDaily);
        ShowToolBar(_toolBarUpdateService.ShowPublicationControlToolBar, menuItem, MenuType.PublicationControls);
        ShowToolBar(_toolBarUpdateService.ShowPremiumsEditorToolBar, menuItem, MenuType.FeesAndPremiums);
        ShowToolBar(_toolBarUpdateService.ShowCurveApprovalsToolBar, menuItem, MenuType.CurveApprovals);
        ShowToolBar(_toolBarUpdateService.ShowManualCurveEditorToolBar, menuItem, MenuType.ManualCurveMaintenance);
        ShowToolBar(_toolBarUpdateService.ShowFormulaCurveEditorToolBar, menuItem, MenuType.FormulaCurveMaintenance);
        ShowToolBar(_toolBarUpdateService.ShowFxCurveEditorToolBar, menuItem, MenuType.FxCurveMaintenance);
        ShowToolBar(_toolBarUpdateService.ShowProductEditorToolBar, menuItem, MenuType.ProductMaintenance);
        ShowToolBar(_toolBarUpdateService.ShowChatScraperBrokerAdminToolBar, menuItem, MenuType.ChatScraperBrokerAdmin);
        ShowToolBar(_toolBarUpdateService.ShowChatScraperMarketAdminToolBar, menuItem, MenuType.ChatScraperMarketAdmin);
        ShowToolBar(_toolBarUpdateService.ShowChatScraperProductAdminToolBar, menuItem, MenuType.ChatScraperProductAdmin);
        ShowToolBar(_toolBarUpdateService.ShowChatScraperShortcutsAdminToolBar, menuItem, MenuType.ChatScraperShortcutsAdmin);
        ShowToolBar(_toolBarUpdateService.ShowChatScraperMessageAdminToolBar, menuItem, MenuType.ChatScraperMessageAdmin);
        ShowToolBar(_toolBarUpdateService.ShowChatPriceSummaryToolBar, menuItem, MenuType.ChatPriceSummary);
        ShowToolBar(_toolBarUpdateService.ShowFxPremiumsToolBar, menuItem, MenuType.FxPremiums);
        ShowToolBar(_toolBarUpdateService.ShowUserAdminToolBar, menuItem, MenuType.UserAdmin);
        ShowToolBar(_toolBarUpdateService.ShowCalendarAdminToolBar, menuItem, MenuType.CalendarAdmin);
    }
}

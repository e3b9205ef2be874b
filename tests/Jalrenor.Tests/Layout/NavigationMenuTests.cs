/*
 * Builds the first navigation menu for a given user from a host running the layout and toolbar
 * modules, with dashboard pages 1 and 3. It checks which groups and pages appear and in what
 * order. The admin user gets every group; the trader user gets only the markets pages and FX
 * prices.
 */
using System.Reactive.Linq;
using Jalrenor.Gui.Dashboard.Common.Services.Settings;
using Jalrenor.Gui.Dashboard.Layout.Enum;
using Jalrenor.Gui.Dashboard.Layout.Services;
using Jalrenor.Gui.Dashboard.Layout.ViewModels;

namespace Jalrenor.Tests.Layout;

/// <summary>
/// The menu the navigation bar's controller receives. The controller itself is left out: on the first
/// menu it queues the first markets page on the WPF dispatcher.
/// </summary>
public class NavigationMenuTests
{
    private static async Task<IList<NavigationMenuItemGroupViewModel>> MenuFor(string userName)
    {
        // The host is disposed when MenuFor returns, after the menu has been taken.
        await using var host = await LayoutHost.StartAsync(userName);
        var settings = host.Get<IDashboardSettingsService>();
        settings.InitializeWithDefaultSettings(1);
        // Page 2 is left out, so the expected names show that dashboard items follow their page
        // numbers rather than their positions.
        settings.AddDashboard(3, "Gas");

        // The timeout turns a menu that is never published into a test failure instead of a hang.
        return await host.Get<INavigationMenuItemsProvider>().MenuItems.FirstAsync().Timeout(TimeSpan.FromSeconds(10));
    }

    private static string[] Pages(NavigationMenuItemGroupViewModel group) => group.MenuItems.Select(i => i.PageName).ToArray();

    [Fact]
    public async Task Menu_HasTheDashboardPagesAndEveryGroupTheUsersRightsAllow_InOrder()
    {
        var menu = await MenuFor("admin");

        Assert.Equal(
            [MenuGroupType.Markets, MenuGroupType.PublicationControls, MenuGroupType.FeesAndPremiums, MenuGroupType.CurveMaintenance,
             MenuGroupType.ChatScraper, MenuGroupType.Fx, MenuGroupType.Admin],
            menu.Select(g => g.MenuGroupType));
        // Dashboard pages come before DailyPricingPage, and the custom name appears as the item's
        // caption.
        Assert.Equal(["DashboardPage1", "DashboardPage3", "DailyPricingPage"], Pages(menu[0]));
        Assert.Equal("Gas", menu[0].MenuItems[1].Caption);
        Assert.Equal(3, menu[0].MenuItems[1].PageNumber);
        Assert.Equal(["CurveApprovalsNavigationPage", "ManualCurveMaintenancePage", "FormulaCurveMaintenancePage",
                      "FxCurveMaintenancePage", "ProductMaintenancePage"], Pages(menu[3]));
        Assert.Equal(6, menu[4].MenuItems.Count);
        Assert.Equal(["FxPricesPage", "FxPremiumsPage"], Pages(menu[5]));
        Assert.Equal(["UserAdminPage", "CalendarAdminPage"], Pages(menu[6]));
    }

    [Fact]
    public async Task ReaderWithoutEditRights_GetsOnlyTheMarketsPagesAndFxPrices()
    {
        var menu = await MenuFor("trader");

        Assert.Equal([MenuGroupType.Markets, MenuGroupType.Fx], menu.Select(g => g.MenuGroupType));
        Assert.Equal(["DashboardPage1", "DashboardPage3", "DailyPricingPage"], Pages(menu[0]));
        Assert.Equal(["FxPricesPage"], Pages(menu[1]));
    }
}

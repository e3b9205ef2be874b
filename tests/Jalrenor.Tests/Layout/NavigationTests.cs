/*
 * Drives the layout's navigation bar and toolbar menu through the view models their controllers
 * hold, inside a started layout host, and reads the results back from the shared update and page
 * services. Selecting a menu item and marking the page loaded picks the one toolbar to show and
 * publishes the page number. Back and forward follow the history, and the navigation-enabled
 * service can switch them off.
 */
using System.Reactive.Linq;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.Navigation;
using Jalrenor.Gui.Dashboard.Layout;
using Jalrenor.Gui.Dashboard.Layout.Controllers;
using Jalrenor.Gui.Dashboard.Layout.Enum;
using Jalrenor.Gui.Dashboard.Layout.ViewModels;

namespace Jalrenor.Tests.Layout;

/// <summary>
/// The dashboard settings are never loaded here, so no menu reaches the navigation bar's controller and
/// it never queues the first page on the WPF dispatcher; the items selected are the menu's own kind.
/// </summary>
public class NavigationTests
{
    [Fact]
    public async Task SelectingAMenuItem_ShowsOnlyItsToolBar_AndSetsTheMarketsPage()
    {
        await using var host = await LayoutHost.StartAsync();
        var toolBars = host.Get<IToolBarMenuViewModelController>().ViewModel;
        var navigation = host.Get<INavigationBarViewModelController>().ViewModel;

        // The two streams below are awaited after the command has run, so each must hand a late
        // subscriber its latest page, here 3.
        navigation.SelectedMenuItem = new NavigationMenuItemViewModel("Gas", MenuType.Markets, "DashboardPage3", 3);
        navigation.PageLoadedCommand.Execute();

        Assert.True(toolBars.MarketsToolBar.ShowToolBar);
        Assert.Equal(3, await host.Get<IToolBarUpdateService>().OnSetCurrentMarketsPageNumber.FirstAsync());
        Assert.Equal(3, await host.Get<IPagesLoadedService>().CurrentPageNumber.FirstAsync());

        // Selecting a second item switches toolbars: the curve approvals strip shows and the
        // markets strip is hidden again.
        navigation.SelectedMenuItem = new NavigationMenuItemViewModel(MenuHeaders.CurveApprovals, MenuType.CurveApprovals, "CurveApprovalsNavigationPage");

        Assert.True(toolBars.CurveApprovalsToolBar.ShowToolBar);
        Assert.False(toolBars.MarketsToolBar.ShowToolBar);
    }

    [Fact]
    public async Task BackAndForward_FollowTheHistory_OnlyWhileNavigationIsEnabled()
    {
        await using var host = await LayoutHost.StartAsync();
        var navigation = host.Get<INavigationBarViewModelController>().ViewModel;

        navigation.EnableNavigateBackCommand.Execute(true);
        Assert.True(navigation.NavigateBackCommand.CanExecute());
        Assert.False(navigation.NavigateForwardCommand.CanExecute());
        navigation.NavigateBackCommand.Execute();
        Assert.True(navigation.NavigateBackPage);

        // Turning navigation off disables back even though it was enabled above, and it also turns
        // off the toolbar menu items.
        host.Get<INavigationMenuEnabledService>().SetNavigationEnabled(false);

        Assert.False(navigation.NavigateBackCommand.CanExecute());
        Assert.False(host.Get<IToolBarMenuViewModelController>().ViewModel.MenuItemsEnabled);
    }
}

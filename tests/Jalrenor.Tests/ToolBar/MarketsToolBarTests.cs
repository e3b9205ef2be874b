/*
 * Builds the markets toolbar with two page toolbars and two dashboards, without hub connections.
 * It checks that the selected toolbar follows the current page number and that the page commands
 * change their flags or notify OnRemoveDashboard subscribers. It also checks that a busy grid, or
 * a single remaining dashboard, disables commands.
 */
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.Settings;
using Jalrenor.Gui.Dashboard.ToolBar;
using Jalrenor.Gui.Dashboard.ToolBar.Markets.Controllers;
using Jalrenor.Gui.Dashboard.ToolBar.Markets.ViewModels;
using Jalrenor.Tests.Support;
using ServiceCollection.Extensions.Modules;

namespace Jalrenor.Tests.ToolBar;

public class MarketsToolBarTests
{
    /// <summary>The markets toolbar with one price-grid toolbar per page, as the markets pages add them, and two dashboards.</summary>
    private static async Task<(DashboardTestHost Host, MarketsToolBarViewModel Markets, PriceGridToolBarViewModel[] Pages)> Start()
    {
        var host = await DashboardTestHost.StartAsync(s => s.RegisterModule<ToolBarModule>(), connect: false);
        var markets = host.Get<IMarketsToolBarController>().ViewModel;
        // ToArray runs the Select at once, so each page's toolbar is resolved and added to the
        // markets toolbar a single time; left lazy, every enumeration would repeat it.
        var pages = new[] { 1, 2 }.Select(page =>
        {
            var toolBar = host.Get<IPriceGridToolBarController>().ViewModel;
            toolBar.PageNumber = page;
            markets.PriceGridToolBars.Add(toolBar);
            return toolBar;
        }).ToArray();
        var settings = host.Get<IDashboardSettingsService>();
        settings.InitializeWithDefaultSettings(1);
        settings.AddDashboard(2, "Second");
        return (host, markets, pages);
    }

    [Fact]
    public async Task ToolBar_FollowsTheCurrentPage_AndItsCommandsReachTheirListeners()
    {
        var (host, markets, pages) = await Start();
        // The host comes out of a deconstructed tuple, so it is put under await using on its own
        // line.
        await using var _ = host;
        var toolBarUpdate = host.Get<IToolBarUpdateService>();

        toolBarUpdate.ShowMarketsToolBar(true);
        toolBarUpdate.SetCurrentMarketsPageNumber(2);

        Assert.True(markets.ShowToolBar);
        var page = markets.SelectedToolBar;
        // Page number 2 selects the second toolbar created in Start.
        Assert.Same(pages[1], page);
        Assert.True(page.PriceGridSettingsCommand.CanExecute());
        page.PriceGridSettingsCommand.Execute();
        Assert.True(page.ShowPriceGridSettings);

        Assert.True(page.FilterMarketsCommand.CanExecute());
        page.FilterMarketsCommand.Execute();
        Assert.True(page.ShowMarketsFilter);
        Assert.False(page.FilterMarketsCommand.CanExecute());

        var removed = 0;
        // The name _ is already taken by the host variable, so the subscription is held as __.
        using var __ = page.OnRemoveDashboard().Subscribe(_ => removed++);
        Assert.True(page.RemoveDashboardCommand.CanExecute());
        page.RemoveDashboardCommand.Execute();
        Assert.Equal(1, removed);
    }

    [Fact]
    public async Task BusyGridOrLastDashboard_DisablesTheCommands()
    {
        var (host, _, pages) = await Start();
        await using var _ = host;

        pages[0].PriceGridIsBusy = true;
        Assert.False(pages[0].RemoveDashboardCommand.CanExecute() || pages[0].FilterMarketsCommand.CanExecute() || pages[0].PriceGridSettingsCommand.CanExecute());

        host.Get<IDashboardSettingsService>().RemoveDashboard(2);
        // With dashboard 2 removed, only one dashboard remains: removing is disabled, while
        // filtering on the same page stays enabled.
        Assert.False(pages[1].RemoveDashboardCommand.CanExecute());
        Assert.True(pages[1].FilterMarketsCommand.CanExecute());
    }
}

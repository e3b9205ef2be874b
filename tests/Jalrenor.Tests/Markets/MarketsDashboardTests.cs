/*
 * Runs markets dashboard pages end to end. The host gets the modules the pages need, the server's
 * Brent definition is changed, and the saved settings get the pages; only then does the client
 * connect. Each page's controller is given its page number and then marked loaded. The tests then
 * poll until the price grid is built and check how layout, removal, renaming and help choices
 * reach the settings service.
 */
using System.Reactive.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Dashboard.Common;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.Settings;
using Jalrenor.Gui.Dashboard.Common.Settings;
using Jalrenor.Gui.Dashboard.Markets;
using Jalrenor.Gui.Dashboard.Markets.Controllers;
using Jalrenor.Gui.Dashboard.Markets.ViewModels;
using Jalrenor.Gui.Dashboard.ScratchPad;
using Jalrenor.Gui.Dashboard.ToolBar;
using Jalrenor.Gui.Dashboard.ToolBar.Markets.Controllers;
using Jalrenor.Gui.Markets.Common;
using Jalrenor.Gui.PriceGrid;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using Jalrenor.Tests.DashboardCommon;
using Jalrenor.Tests.Support;
using JalrenorServer;
using ServiceCollection.Extensions.Modules;
using static Jalrenor.Tests.Support.Wait;

namespace Jalrenor.Tests.Markets;

/// <summary>
/// Markets dashboard pages built by their own controller, as a MarketsView makes it (page number set, then the
/// navigation bar marks the page loaded), with the modules App registers for them, against the backend stand-in.
/// </summary>
public class MarketsDashboardTests
{
    /// <summary>
    /// Curve definition 1 as a price curve, the one the server side changes and every page shows.
    /// </summary>
    private static readonly LinkedCurve Brent = new(1, PriceCurveDefinitionType.PriceCurve);

    /// <summary>
    /// Markets pages list only curves priced by expiry dates, so Brent is made so on the server; the settings hold
    /// the given pages, each showing Brent.
    /// </summary>
    private static async Task<DashboardTestHost> StartAsync(TempAppFolder app, params int[] pages)
    {
        // Connecting is deferred so the server state and the saved settings are in place before
        // the client first loads.
        var host = await DashboardTestHost.StartAsync(s =>
        {
            app.Register(s);
            s.RegisterModule<PriceGridCommonModule>();
            s.RegisterModule<MarketsCommonModule>();
            s.RegisterModule<MarketsModule>();
            s.RegisterModule<PriceGridModule>();
            s.RegisterModule<ToolBarModule>();
            s.RegisterModule<ScratchPadModule>();
        }, connect: false);
        // Definition 1 is replaced by a clone whose product's pricing tenor group is expiry dates;
        // the other definitions are kept as they are.
        host.State.PriceCurveDefinitions = host.State.PriceCurveDefinitions.Select(c => c.Id == 1
            ? AdminWrites.Clone(c, new { ProductDefinition = new { PricingTenorGroup = PricingTenorGroupType.ExpiryDates } }) : c).ToList();
        var settings = host.Get<IDashboardSettingsService>();
        // The first page number seeds the default settings, every later page is added as a price
        // dashboard, and each page's filter holds only Brent.
        settings.InitializeWithDefaultSettings(pages[0]);
        foreach (var page in pages)
        {
            if (page != pages[0]) settings.AddDashboard(page, Headers.PriceDashboard);
            settings.UpdateFilterSettings([new FilterSettingsItem(Brent)], page, false);
        }
        settings.LoadSettings();
        await host.ConnectAsync();
        return host;
    }

    /// <summary>The page's controller as MarketsView{page} takes it, shown by the navigation bar.</summary>
    private static MarketsDashboardViewModel Open(DashboardTestHost host, int page)
    {
        var controller = host.Get<IMarketsDashboardController>();
        // The page number is set before the page is marked loaded, in the order the view uses; the
        // first test shows that no grid exists between these two steps.
        controller.ViewModel.PageNumber = page;
        host.Get<IPagesLoadedService>().SetPageLoaded(page);
        return controller.ViewModel;
    }

    /// <summary>
    /// Built means the grid is shown, is not busy and has at least one live price band, so its
    /// headers can be read.
    /// </summary>
    private static Task Built(MarketsDashboardViewModel page) => Until(() =>
        page.PriceGrid is { ShowGrid: true, IsBusy: false } && page.PriceGrid.BandHeaderInfos.OfType<LivePriceHeaderBandInfo>().Any());

    private static DashboardSettings Saved(DashboardTestHost host, int page) =>
        host.Get<IDashboardSettingsService>().GetDashboardSettingsForPage(page);

    [Fact]
    public async Task A_page_builds_its_price_grid_and_scratch_pad_once_loaded_and_connected()
    {
        using var app = new TempAppFolder();
        await using var host = await StartAsync(app, 1);
        var controller = host.Get<IMarketsDashboardController>();
        controller.ViewModel.PageNumber = 1;
        Assert.Null(controller.ViewModel.PriceGrid);

        host.Get<IPagesLoadedService>().SetPageLoaded(1);
        var page = controller.ViewModel;
        await Built(page);

        Assert.True(page.ShowDashboard && page.ShowPriceGridContent);
        // The single live price band is Brent's, with the header Brent Monthly.
        Assert.Equal("Brent Monthly", Assert.Single(page.PriceGrid.BandHeaderInfos.OfType<LivePriceHeaderBandInfo>()).Header);
        Assert.NotNull(page.ScratchPad);
        // The built grid's toolbar becomes the markets toolbar's selected one.
        Assert.Same(page.PriceGrid.ToolBar, host.Get<IMarketsToolBarController>().ViewModel.SelectedToolBar);
    }

    [Fact]
    public async Task The_layout_follows_the_saved_panels_and_a_panel_change_is_saved()
    {
        using var app = new TempAppFolder();
        await using var host = await StartAsync(app, 1);
        var page = Open(host, 1);
        await Built(page);
        // A fresh page shows only the price grid panel, maximised, with the scratch pad collapsed.
        Assert.Equal((true, false), (page.ShowPriceGridPanel, page.ShowScratchPadPanel));
        Assert.Equal((ExpanderToggleState.Maximised, ExpanderToggleState.Collapsed),
            (page.PriceGridExpanderToggleState, page.ScratchPadExpanderToggleState));

        page.ShowScratchPadPanel = true;
        page.ShowPriceGridPanel = false;

        // Each panel flag is written back to the page's saved settings as soon as it is set.
        Assert.Equal((false, true), (Saved(host, 1).ShowPriceGridPanel, Saved(host, 1).ShowScratchPadPanel));
    }

    [Fact]
    public async Task A_removed_page_is_emptied_and_rebuilt_when_a_dashboard_is_added_to_it_and_renamed()
    {
        using var app = new TempAppFolder();
        await using var host = await StartAsync(app, 1, 2);
        var page = Open(host, 2);
        await Built(page);
        var remove = page.PriceGrid.ToolBar.RemoveDashboardCommand;
        // The remove command turns on asynchronously, so it is polled before use.
        await Until(() => remove.CanExecute());

        // Removing asks first, and only the yes answer empties the page and deletes its saved
        // settings.
        remove.Execute();
        Assert.True(page.MessageDialogPrompt.ShowDialog);
        page.MessageDialogPrompt.DialogYesCommand.Execute();

        Assert.Null(page.PriceGrid);
        Assert.Null(Saved(host, 2));
        // Adding a dashboard at the same page number rebuilds the same view model and registers
        // the new grid's toolbar with the markets toolbar.
        host.Get<IDashboardSettingsService>().AddDashboard(2, "Crude");
        Assert.True(page is { ShowPriceGridContent: true, PriceGrid: not null, ScratchPad: not null, DashboardName: "Crude" });
        Assert.Contains(page.PriceGrid.ToolBar, host.Get<IMarketsToolBarController>().ViewModel.PriceGridToolBars);

        page.DashboardName = "Crude oil";
        Assert.Equal("Crude oil", Saved(host, 2).Name);
    }

    [Fact]
    public async Task The_scratch_pad_popups_show_until_confirmed_and_help_opens_the_help_pane()
    {
        using var app = new TempAppFolder();
        await using var host = await StartAsync(app, 1);
        var page = Open(host, 1);
        await Built(page);
        // The scratch pad popup is off at first and comes on once its navigation is confirmed and
        // its panel is shown.
        await Until(() => page.ShowPriceGridExpanderPopup);
        Assert.False(page.ShowScratchPadExpanderPopup);

        page.ConfirmScratchPadNavigationCommand.Execute();
        page.ShowScratchPadPanel = true;
        Assert.True(page.ShowScratchPadExpanderPopup);
        // Opening help closes both popups.
        page.ScratchPadHelpCommand.Execute();

        Assert.False(page.ShowPriceGridExpanderPopup);
        Assert.False(page.ShowScratchPadExpanderPopup);
        Assert.True(page.ScratchPadHelp.ShowHelp);
        var settings = host.Get<IDashboardSettingsService>();
        // The settings are reloaded so the confirmations are read from what was saved, not from
        // the live page.
        settings.LoadSettings();
        var info = settings.DashboardSettings.FirstAsync().Wait()!.InfoSettings;
        Assert.True(info.ScratchPadNavigationConfirmed && info.ScratchPadHelpConfirmed);
    }
}

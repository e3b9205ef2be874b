/*
 * End-to-end tests of the price grid against a running server: each test starts its own dashboard
 * test host, opens one markets page through PriceGridPage with chosen curves, drives the grid's
 * view models and commands, and checks what the grid shows, what reaches the server state and what
 * is saved in the page's dashboard settings. To change prices or settings on the server side, a
 * test edits host.State under its Sync lock and then awaits the Broadcaster's Reprice. Updates
 * arrive asynchronously, so assertions mostly poll with Until. Each test disposes its host and
 * page at its end. The private helpers create and approve formula curves, read collected popups
 * and read the page's saved grid and column settings.
 */
using System.Globalization;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.AdminActions;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Common.PriceGrid.Model;
using Jalrenor.Gui.Common.PriceGrid.Services.PriceStream.LivePrice;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance;
using Jalrenor.Gui.Dashboard.CurveMaintenance.Approvals.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Controllers;
using Jalrenor.Gui.Dashboard.CurveMaintenance.FormulaCurve.Services;
using Jalrenor.Gui.Dashboard.CurveMaintenance.ViewModels;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.Settings;
using Jalrenor.Gui.Dashboard.Common.Settings;
using Jalrenor.Gui.Markets.Common.Common;
using Jalrenor.Gui.Markets.Common.ViewModels.PriceGrid;
using Jalrenor.Gui.PriceGrid.Services.Common;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Tests.MarketsCommon;
using Jalrenor.Tests.Support;
using JalrenorServer;
using Microsoft.Extensions.DependencyInjection;
using ServiceCollection.Extensions.Modules;
using static Jalrenor.Tests.PriceGrid.PriceGridPage;
using static Jalrenor.Tests.Support.Wait;

namespace Jalrenor.Tests.PriceGrid;

public class PriceGridJobTests
{
    [Fact]
    public async Task Live_prices_and_validity_reach_the_grid_which_reloads_after_a_month_end_roll_and_a_reconnect()
    {
        // The reconnect delays are taken from DashboardTestHost.RetriesUntilRestarted for the stop
        // and restart at the end of this test; the other tests use the host's default delays.
        await using var host = await StartHostAsync(reconnectDelaysSeconds: DashboardTestHost.RetriesUntilRestarted);
        using var page = new PriceGridPage(host, Brent);
        await page.Shown();
        var popups = new List<string>();
        // The popup stream may call back off the test's thread, so this add and Seen lock the same
        // list.
        host.Get<IPopupNotificationService>().OnPopupNotification.Subscribe(p => { lock (popups) popups.Add(p.MessageLine2); });
        // Assert.Single holds because the page shows only Brent, giving exactly one live-price
        // band header.
        var header = Assert.Single(page.ViewModel.BandHeaderInfos.OfType<LivePriceHeaderBandInfo>());
        // The first live snapshot is marked by a timestamp text starting with "Timestamp : " and a
        // Valid validity on the band.
        await Until(() => header.CurveTimestamp?.StartsWith("Timestamp : ") == true && header.LivePriceBandInfo.RagStatus == ValidityIndicator.Valid);

        // Brent's first month is set to 77.5 under the state's Sync lock, the lock every test here
        // takes before touching the server's lists.
        lock (host.State.Sync)
        {
            var prices = host.State.CurvePrices.Single(p => p.Curve == Brent).Monthly;
            prices[0] = new(prices[0].Tenor, 77.5);
            var i = host.State.PriceCurveSettings.FindIndex(s => s.PriceCurveDefinitionId == 1);
            // The setting entry of curve 1 is replaced with one whose IsTradeable is false; the
            // wait below expects the band to turn Stale once the server reprices.
            host.State.PriceCurveSettings[i] = AdminWrites.Clone(host.State.PriceCurveSettings[i], new { IsTradeable = false });
        }
        // The edits are pushed out by awaiting Reprice; the grid is polled only afterwards.
        await host.Server.App.Services.GetRequiredService<Broadcaster>().Reprice();
        await Until(() => page.Months(Brent)[0].LivePrice.MidPrice.Value == 77.5m && header.LivePriceBandInfo.RagStatus == ValidityIndicator.Stale);

        // The month-end roll must report success through the admin API. Its arrival at this client
        // shows as a "Month End Roll" popup, after which the grid reloads and is waited on again.
        Assert.True((await host.Get<IAdminApiServiceClient>().UpdateMonthEndRoll(new MonthEndRoll(1, true, false))).IsSuccess);
        await Until(() => Seen(popups, "Month End Roll"));
        await page.Shown();

        // The server is stopped and started again under the same host, so the client has to
        // reconnect on its own.
        await host.StopServerAsync();
        host.RestartServer();
        // The expiry-date pricing that StartHostAsync set before the first connect is applied to
        // the state again, since markets pages list only curves priced that way.
        PriceByExpiryDates(host.State);
        await Until(() => Seen(popups, "Price updates have been restored"));
        await page.Shown();
    }

    [Fact]
    public async Task Filtering_by_market_text_adding_a_row_and_removing_a_band()
    {
        await using var host = await StartHostAsync();
        using var page = new PriceGridPage(host, Brent, Gasoil, BrentManual);
        await page.Shown();
        // The band headers are captured once so their visibility can be checked while the filter
        // hides and shows them.
        var bands = page.ViewModel.BandHeaderInfos.OfType<IPriceBandHeaderInfo>().ToList();

        // With this filter text, Gasoil must be the only visible band, and the grid must stay
        // shown.
        page.ViewModel.ToolBar.MarketsFilterText = "gasoil";
        await Until(() => page.ViewModel.ShowGrid && bands.Where(b => b.IsVisible).Select(b => b.LinkedCurve).SequenceEqual([Gasoil]));
        page.ViewModel.ToolBar.ClearMarketsFilterCommand.Execute();
        await Until(() => page.ViewModel.ShowGrid && bands.All(b => b.IsVisible));

        // Adding a row is checked on both Brent columns, manual and live: each must gain exactly
        // one month.
        var months = page.Months(BrentManual).Count;
        page.ViewModel.AddRowCommand.Execute();
        Assert.Equal(months + 1, page.Months(BrentManual).Count);
        Assert.Equal(months + 1, page.Months(Brent).Count);

        // Removing the Gasoil band drops its header and rebuilds the grid. The remaining curves,
        // ordered by id, are then Brent (1) and Brent Manual (3).
        page.ViewModel.RemovePriceBandCommand.Execute(bands.Single(b => b.LinkedCurve == Gasoil));
        await Until(() => !page.ViewModel.BandHeaderInfos.OfType<IPriceBandHeaderInfo>().Any(b => b.LinkedCurve == Gasoil));
        await page.Shown();
        Assert.Equal([Brent, BrentManual], page.ViewModel.BandHeaderInfos.OfType<IPriceBandHeaderInfo>().Select(b => b.LinkedCurve).OrderBy(c => c.Id));
    }

    [Fact]
    public async Task Selected_cells_enable_copy_are_highlighted_and_exported_to_the_scratch_pad()
    {
        await using var host = await StartHostAsync();
        using var page = new PriceGridPage(host, Brent, Gasoil);
        await page.Shown();
        // The first two Brent months are the selection used by the copy, highlight and export
        // steps below.
        var brent = page.Months(Brent).Take(2).ToList();
        var vm = page.ViewModel;
        // With nothing selected yet, copying prices is disabled.
        Assert.False(vm.CopyPricesCommand.CanExecute());

        // Each month's point is given twice, once for its live-price column and once for its tenor
        // column. Point supplies the row and cell indexes for both.
        vm.UpdateSelectedCellsCommand.Execute([.. brent.Select(c => page.Point(c)), .. brent.Select(c => page.Point(c, ColumnType.Tenor))]);
        Assert.True(vm.CopyMonthlyPricesCommand.CanExecute());

        vm.HighlightSelectedCellsCommand.Execute();
        Assert.True(brent.All(c => c.LivePrice.IsHighlighted));
        // Highlights are saved per column as tenor values, so the saved list must equal the two
        // selected months' tenors in order.
        Assert.Equal(brent.Select(c => c.PriceCellInfo().TenorValue), Column(host, Brent).Highlights);
        vm.ClearHighlightedRowsCommand.Execute();
        Assert.DoesNotContain(page.Months(Brent), c => c.LivePrice.IsHighlighted);
        // Highlighting selected columns marks every Brent month and no Gasoil month, as the
        // selection lies only in the Brent column.
        vm.HighlightSelectedColumnsCommand.Execute();
        Assert.True(page.Months(Brent).All(c => c.LivePrice.IsHighlighted));
        Assert.DoesNotContain(page.Months(Gasoil), c => c.LivePrice.IsHighlighted);
        // Clearing all highlights also empties the saved list.
        vm.ClearAllHighlightedCellsCommand.Execute();
        Assert.Empty(Column(host, Brent).Highlights);

        // The export puts one header, one price list and two tenors into the scratch-pad
        // clipboard. The price list's tenors are those of the two selected months.
        vm.ExportPricesAndHeadersCommand.Execute();
        Assert.Equal(["Brent Monthly"], page.ScratchPad.GetClipboardHeaders());
        Assert.Equal(brent.Select(c => c.PriceCellInfo().TenorValue), page.ScratchPad.GetClipboardPrices().Single().Select(p => p.Tenor));
        Assert.Equal(2, page.ScratchPad.GetClipboardTenors().Count);
    }

    [Fact]
    public async Task Column_averages_spreads_display_settings_widths_and_band_order_are_shown_and_saved()
    {
        await using var host = await StartHostAsync();
        using var page = new PriceGridPage(host, Brent, Gasoil);
        await page.Shown();
        var header = page.ViewModel.BandHeaderInfos.OfType<LivePriceHeaderBandInfo>().Single(b => b.LinkedCurve == Brent);
        var column = header.LivePriceBandInfo.LivePriceColumnInfo;
        var brent = page.Months(Brent).Take(2).ToList();
        var tenors = brent.Select(c => c.PriceCellInfo().TenorValue).ToArray();
        // Only the live-price points of the two months are selected; both the average and the
        // spread commands work from them.
        page.ViewModel.UpdateSelectedCellsCommand.Execute(brent.Select(c => page.Point(c)).ToList());

        column.SetColumnAveragesCommand.Execute();
        // The average is the plain mean of the two mid prices: with the seed's 76 and 75.8 it is
        // 75.9.
        Assert.Equal((brent[0].MidPrice + brent[1].MidPrice) / 2, column.AveragePrice);
        Assert.True(column.SetColumnSpreadsCommand.CanExecute());
        column.SetColumnSpreadsCommand.Execute();
        Assert.NotNull(column.SpreadPrice);
        // Summary items fill asynchronously. Once they exist, the saved Brent column lists the two
        // selected tenors as both averages and spreads.
        await Until(() => page.ViewModel.SummaryItems?.Count > 0);
        Assert.Equal(tenors, Column(host, Brent).Averages);
        Assert.Equal(tenors, Column(host, Brent).Spreads);

        // Display settings act on the grid at once. Flipping price direction changes every Brent
        // cell, a width of 150 reaches the column, and both values are saved in the page settings.
        var display = page.ViewModel.GridDisplaySettings;
        display.DisplayPriceDirection = !display.DisplayPriceDirection;
        display.ColumnWidth = 150;
        Assert.True(page.Months(Brent).All(c => c.LivePrice.ShowPriceDirection == display.DisplayPriceDirection));
        Assert.Equal(150, column.Width);
        Assert.Equal((display.DisplayPriceDirection, 150), (Settings(host).ShowPriceDirection, Settings(host).ColumnWidth));

        // Width and band order changed from the view are checked with Until, unlike the display
        // settings above, before they appear as ColumnWidth 140 and VisibleIndex 7 in the saved
        // Brent column.
        column.AdjustedWidth = 140;
        header.AdjustedVisibleIndex = 7;
        await Until(() => Column(host, Brent).ColumnWidth == 140 && Column(host, Brent).VisibleIndex == 7);
    }

    [Fact]
    public async Task The_clock_shows_utc_and_band_headers_show_their_publisher()
    {
        await using var host = await StartHostAsync();
        using var page = new PriceGridPage(host, Brent);
        await page.Shown();
        host.Get<IUserDetailsLookupProvider>().Initialize();

        await Until(() => page.ViewModel.Timestamp != null);
        // The clock text is parsed with the invariant culture. It must be at most five seconds
        // behind the current UTC time and never ahead of it.
        var clock = DateTime.ParseExact(page.ViewModel.Timestamp, "'UTC : 'MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
        Assert.InRange(DateTime.UtcNow - clock, TimeSpan.Zero, TimeSpan.FromSeconds(5));

        // Off Windows the directory lookup finds no one, so the header names the server's user.
        var header = Assert.Single(page.ViewModel.BandHeaderInfos.OfType<LivePriceHeaderBandInfo>());
        await Until(() => header.PublicationDetails == "Publisher : admin");
    }

    /// <summary>
    /// Seeded Brent months: 202612 = 76, then 0.2 less each month; Gasoil 690, then 1.5 less. Brent Dubai names a
    /// curve that doesn't exist, so publishing Brent Manual, which it names too, would leave it unpriced.
    /// </summary>
    [Fact]
    public async Task Quarters_years_change_on_close_and_formula_curves_come_from_the_servers_prices()
    {
        // The curve maintenance module and property-injected services are added beside the page's
        // modules because CreateApprovedFormulaCurve resolves the formula editor controller, the
        // formula update service and the curve workflow service.
        await using var host = await StartHostAsync(registerModules: s =>
        {
            s.RegisterModule<CurveMaintenanceModule>();
            s.AddPropertyInjectedServices();
        });
        var spread = await CreateApprovedFormulaCurve(host, "Brent Gasoil", "[Brent Monthly] - C2 / 10");
        await CreateApprovedFormulaCurve(host, "Brent Dubai", "([Brent Manual] - [Dubai Swap]) * 2");
        using var page = new PriceGridPage(host, Brent, BrentManual);
        await page.Shown();

        // Cell finds the single Brent cell of a tenor type and value; Single throws if the grid
        // holds none or several.
        PriceCellViewModel Cell(RowTenorType type, int tenor) => page.ViewModel.Model().PriceCurveLookup[Brent]
            .Single(c => c.PriceCellInfo().TenorType == type && c.PriceCellInfo().TenorValue == tenor);
        // The quarter and year match the means of their months. Q1 2027 (20271) is (75.8 + 75.6 +
        // 75.4) / 3 = 75.6. The year 2027 runs evenly from 75.8 down to 73.6, so its mean is (75.8
        // + 73.6) / 2 = 74.7.
        await Until(() => Cell(RowTenorType.Quarterly, 20271).LivePrice.MidPrice.Value == 75.6m && Cell(RowTenorType.Annual, 2027).LivePrice.MidPrice.Value == 74.7m);
        // Before any move, the change on close of 202612 is zero.
        Assert.Equal(0m, Cell(RowTenorType.Monthly, 202612).ChangeOnClose.PriceChange.Value);

        // The formula curve's stream is opened directly through the live price subscription
        // service; the Timeout keeps the await from hanging if no stream arrives.
        var stream = Assert.Single(await host.Get<ILivePriceStreamSubscriptionService>()
            .RefreshPriceStreams([new PriceCurveDetails(PriceCurveType.PriceCurve, spread, 2)], false).Timeout(Support.Wait.Timeout));
        var formula = stream.PriceCurveSnapshot;
        // The first formula month is 76 − 690 / 10 = 7.0. The first quarter is 75.6 − 687 / 10 =
        // 6.9, where 687 is Gasoil's Q1 2027 mean of 688.5, 687 and 685.5. The quarter is rounded
        // to six places to drop floating-point noise.
        Assert.Equal((202612, 7.0), (formula.MonthlyPrices.Tenors[0].ConvertToInt(), formula.MonthlyPrices.MidPrices[0]));
        Assert.Equal((20271, 6.9), (formula.QuarterlyPrices.Tenors[0].GetTenorValue(), Math.Round(formula.QuarterlyPrices.MidPrices[0]!.Value, 6)));

        // Brent moves on the server, as the feed would move it: the change on close is the move since the server's start.
        lock (host.State.Sync)
        {
            var prices = host.State.CurvePrices.Single(p => p.Curve == Brent).Monthly;
            prices[0] = new(prices[0].Tenor, 77.5);
        }
        // The formula's first month is awaited at 77.5 − 69 = 8.5, so the formula follows the
        // server's repriced Brent.
        var moved = stream.PriceCurve.FirstAsync(c => c?.MonthlyPrices.MidPrices[0] == 8.5).Timeout(Support.Wait.Timeout);
        await host.Server.App.Services.GetRequiredService<Broadcaster>().Reprice();
        await moved;
        // Against the server's start price of 76, the change on close becomes 77.5 − 76 = 1.5.
        await Until(() => Cell(RowTenorType.Monthly, 202612).ChangeOnClose.PriceChange.Value == 1.5m);

        // Error dialogs are recorded from here so that the publish failure below can be read.
        var dialogs = Record(host.Get<IErrorMessageDialogService>().OnShowDialog);
        var band = Assert.Single(page.ViewModel.BandHeaderInfos.OfType<ManualPriceHeaderBandInfo>()).ManualPriceBandInfo;
        // Editing the override enables the band's update command, which publishes it.
        page.Months(BrentManual)[0].ManualOverride.MidPrice = 81.25m;
        await Until(() => band.CanUpdateOverrides);
        band.UpdateOverridesCommand.Execute(null);

        await Until(() => dialogs.Count == 1);
        // The single dialog names the dependent formula curve and its unknown term. The server's
        // manual curve 3 keeps no 81.25 override.
        Assert.Equal(["Brent Dubai: Unknown curve (related: Brent Manual) - [Dubai Swap]"], dialogs[0].Messages);
        Assert.DoesNotContain(host.State.ManualCurveDefinitions.Single(m => m.Id == 3).Overrides, p => p.Value == 81.25);
    }

    /// <summary>Creates a formula curve of Brent in the formula editor and approves its draft.</summary>
    private static async Task<LinkedCurve> CreateApprovedFormulaCurve(DashboardTestHost host, string name, string formula)
    {
        // Every field the editor needs is set on its view model before the definition is created;
        // the product definition wraps the server's first seeded one.
        var vm = host.Get<IFormulaCurveEditorController>().ViewModel;
        var curve = vm.PriceCurveEditor.PriceCurve;
        vm.FormulaCurve.PriceFormula = formula;
        curve.Name = name;
        curve.Description = name;
        curve.CurveType = CurveType.Price;
        curve.CurveRegion = CurveRegion.Europe;
        curve.DsxUnitOfMeasure = UnitOfMeasure.Barrels;
        curve.DsxLotSize = 1000;
        curve.ProductDefinition = new ProductDefinitionItem(host.State.ProductDefinitions[0]);
        // Scheduler.Immediate is passed to both service calls. Afterwards exactly one server
        // definition must carry the name with the suffix "_DRAFT", or Single throws.
        await host.Get<IFormulaCurveUpdateService>().CreatePriceCurveDefinition(Scheduler.Immediate);

        var draft = host.State.PriceCurveDefinitions.Single(c => c.Name == name + "_DRAFT");
        // The draft is approved through the workflow service, and its id is returned as a
        // price-curve link that can open a live stream.
        await host.Get<ICurveWorkflowActionService>().Update(new CurveWorkflowAction(WorkflowOperationType.Approve, AdminCurveType.Formula, draft.Id), Scheduler.Immediate);
        return new LinkedCurve(draft.Id, PriceCurveDefinitionType.PriceCurve);
    }

    private static bool Seen(List<string> popups, string line)
    {
        // Takes the same lock as the popup subscription before reading the list.
        lock (popups) return popups.Contains(line);
    }

    /// <summary>
    /// Each call asks the settings service again for page PageNumber's grid settings rather than
    /// holding an earlier result.
    /// </summary>
    private static DashboardPriceGridSettings Settings(DashboardTestHost host) =>
        host.Get<IDashboardSettingsService>().GetDashboardSettingsForPage(PageNumber).PriceGridSettings;

    /// <summary>
    /// Single throws unless exactly one saved column matches the curve.
    /// </summary>
    private static PriceColumnSetting Column(DashboardTestHost host, LinkedCurve curve) =>
        Settings(host).PriceColumnSettings.Single(c => c.LinkedCurve == curve);

}

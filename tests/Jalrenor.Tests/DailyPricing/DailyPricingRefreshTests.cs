/*
 * Tests of how the open daily grid reacts to changes made outside it: overrides and premiums
 * written through the admin client, setting changes that take away editing rights, a tradeable
 * toggle sent from a live band, a refused user at startup, and a reconnect to a restarted server.
 * Each change reaches the grid asynchronously, so the tests poll it with Until. The helpers at the
 * end build each write from the current record in host.State, changing only the fields a test
 * names.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Common.Services.Connection;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.DailyPricing;
using Jalrenor.Gui.Dashboard.DailyPricing.Controllers;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;
using Jalrenor.Tests.Support;
using JalrenorServer;
using ServiceCollection.Extensions.Modules;
using static Jalrenor.Tests.DailyPricing.DailyPricingGrid;

namespace Jalrenor.Tests.DailyPricing;

public class DailyPricingRefreshTests
{
    [Fact]
    public async Task OverridesChangedByAnotherClient_AreAppliedToTheSameRows_AndUnsentEditsAreDiscarded()
    {
        var (host, vm) = await Start();
        await using var _ = host;
        var overridesBand = ManualCurve(vm).ManualOverridesBand;
        var row = Day(vm, 16);
        // An unsent edit that the pushed overrides should discard.
        row.ManualPriceCell.MidPrice = 80.0m;
        Assert.True(overridesBand.HasChanges);

        // Only day 14 moves, from 74.2 to 74.6; the last override stays on day 14, so the extent
        // is unchanged.
        await PushOverrides(host, (14, 74.6));

        // The new 74.6 shows in both the manual cell and the first live price, while the unsent
        // 80.0 on day 16 is dropped without leaving a change flag.
        await Until(() => Day(vm, 14).ManualPriceCell.MidPrice == 74.6m && Day(vm, 14).LivePrices[0].MidPrice == 74.6
                          && row.ManualPriceCell is { MidPrice: null, HasManualChange: false } && !overridesBand.HasChanges);
        // Same extent, curve and premium: the rows are updated in place, not rebuilt.
        Assert.Same(row, Day(vm, 16));

        // A later last override changes the extent: the rows are rebuilt.
        await PushOverrides(host, (14, 74.6), (16, 75.0));
        // Moving the last override to day 16 extends the curve, so day 16 becomes a new row object
        // carrying 75.0.
        await Until(() => !ReferenceEquals(row, Day(vm, 16)) && Day(vm, 16).ManualPriceCell.MidPrice == 75.0m);
    }

    [Fact]
    public async Task PremiumChangedOnTheServerUnderItsId_UpdatesTheMarginsInPlace_AndKeepsUnsentMarginEdits()
    {
        var (host, vm) = await Start();
        await using var _ = host;
        var client = host.Get<IAdminApiServiceClient>();
        var tenor = new DailyTenor(new DateTime(2026, 12, 15));
        // Adds a premium for curve 1292 and publisher 1 with bid 0.1 and ask 0.2 on day 15.
        await client.Add(new List<PublisherTenorPremium> { new(0, 1292, 1, [new TenorPremium(tenor, 0.1, 0.2)]) });
        // The new premium id rebuilds the grid; its bands are switched on last.
        await Until(() => Day(vm, 15).TenorPremium.BidMargin.Margin.ServerValue == 0.1m
                          && ManualCurve(vm).EfpBand.SubscribeUpdates);
        var header = TenorPremiums(vm);
        var (row, edited) = (Day(vm, 15), Day(vm, 16));
        // An unsent bid edit on day 16, which the server update below must not overwrite.
        edited.TenorPremium.BidMargin.Margin.EditValue = 0.5m;
        await Until(() => header.HasChanges);

        var premium = host.State.PublisherTenorPremiums.Single(p => p.PriceCurveId == 1292);
        // The same premium record, changed only in its margins, keeps its id, so the grid is
        // updated in place.
        await client.Update(new List<PublisherTenorPremium> { premium with { TenorPremiums = [new TenorPremium(tenor, 0.3, 0.4)] } });

        await Until(() => row.TenorPremium.AskMargin.Margin.EditValue == 0.4m);
        Assert.Same(row, Day(vm, 15));
        // With no edit pending on day 15, the current value follows the new server value of 0.3.
        Assert.Equal((0.3m, 0.3m), (row.TenorPremium.BidMargin.Margin.ServerValue, row.TenorPremium.BidMargin.Margin.Value));
        // Day 16 keeps its 0.5 edit over a server value of 0.0, so the header still has changes.
        Assert.Equal((0.5m, 0.0m), (edited.TenorPremium.BidMargin.Margin.EditValue, edited.TenorPremium.BidMargin.Margin.ServerValue));
        Assert.True(header.HasChanges);
    }

    [Fact]
    public async Task RefusedUser_FailsStartup_AndTheGridStopsBeingBusy()
    {
        await using var host = await DashboardTestHost.StartAsync(s =>
        {
            s.RegisterModule<PriceGridCommonModule>();
            s.RegisterModule<DailyPricingModule>();
        }, userName: "stranger", connect: false);
        var vm = host.Get<IDailyPricingViewModelController>().ViewModel;
        // The grid is busy from the start, before any connection is made.
        Assert.True(vm.IsBusy);

        host.Get<IInitializeConnectionsService>().InitializeConnections();

        await Until(() => !vm.IsBusy);
        Assert.Null(vm.BusyText);
        // The failed startup clears the busy flag and text but never marks the grid loaded.
        Assert.False(vm.GridLoaded);
    }

    [Fact]
    public async Task ExternallySourcedThenHandedToAnotherPublisher_MakesTheGridReadOnly_WithOnePopup()
    {
        var (host, vm) = await Start();
        await using var _ = host;
        // Records every popup so the test can count them.
        var popups = Wait.Record(host.Get<IPopupNotificationService>().OnPopupNotification);

        // Externally sourced: still the publisher, so the margins stay editable while the curve does not.
        await UpdateSetting(host, s => AdminWrites.Clone(s, new { IsExternallySourced = true }));
        // The grid stops being editable as publisher editor, and exactly one popup is raised.
        await Until(() => !vm.IsPublisherEditor && popups.Count == 1);
        Assert.Equal(("Brent Daily", "Set to Readonly due to Publisher Update"), (popups[0].MessageLine1, popups[0].MessageLine2));
        // Still the publisher, so margin links can be set.
        Assert.True(vm.IsPublisher && vm.SetMarginParentCommand.CanExecute());
        // Every action on the manual curve is off: Add Rows, EFP links and pasting prices.
        Assert.False(vm.AddRowsCommand.CanExecute() || vm.SetEfpParentCommand.CanExecute() || vm.PastePricesCommand.CanExecute(Day(vm, 14)));
        Assert.False(Day(vm, 14).ManualPriceCell.IsPublisherEditor || Day(vm, 14).ShowIsTradeable);

        // Handed to the trader: nothing stays editable, and a grid already read-only raises no second popup.
        await UpdateSetting(host, s => AdminWrites.Clone(s, new { PublisherId = 2, IsExternallySourced = false }));
        // With publisher 2 the user is no longer the publisher, so even the margins become
        // read-only.
        await Until(() => !vm.IsPublisher && !Day(vm, 15).TenorPremium.BidMargin.Margin.IsEditable);
        Assert.False(vm.SetMarginParentCommand.CanExecute() || vm.ClearMarginDependenciesCommand.CanExecute());
        // The second change raises no popup, as the grid was already read-only.
        Assert.Single(popups);
    }

    [Fact]
    public async Task TradeableToggleOfALiveBand_IsSentToTheServer_AndTheBandFollowsItsAnswer()
    {
        var (host, vm) = await Start();
        await using var _ = host;
        // The first live band is the main curve's, which carries the tradeable toggle.
        var band = vm.BandHeaders.First(b => b.LivePriceBandHeader != null).LivePriceBandHeader.LivePriceBand;
        await Until(() => band.CanEditIsTradeable && band.IsTradeable && band.CurrentUserIsPublisher);
        Assert.Equal(1292, band.LinkedCurveId);

        band.IsTradeable = false;

        // Waits for both the server's setting and the band's own copy of it to show the change.
        await Until(() => !Setting(host).IsTradeable && band.PriceCurveSetting() is { IsTradeable: false });
        // Only the tradeable flag changed; the publisher and publishable flag are unchanged.
        Assert.Equal((1, true), (Setting(host).PublisherId, Setting(host).IsPublishable));

        // Another client switches it back; the band follows.
        await UpdateSetting(host, s => AdminWrites.Clone(s, new { IsTradeable = true }));
        await Until(() => band.IsTradeable);
    }

    [Fact]
    public async Task Reconnect_ReloadsTheGridFromTheRestartedServer()
    {
        // Reconnect delays that keep retrying until the server is back.
        var (host, vm) = await Start(DashboardTestHost.RetriesUntilRestarted);
        await using var _ = host;
        // Moves day 14 off its seeded 74.2, so a reload from the restarted server is visible.
        await PushOverrides(host, (14, 74.6));
        await Until(() => Day(vm, 14).ManualPriceCell.MidPrice == 74.6m);
        var reloading = false;
        // Sets the flag once the grid shows its loading text, proving that a reload took place.
        vm.PropertyChanged += (_, e) => reloading |= e.PropertyName == nameof(vm.BusyText) && vm.BusyText == "Loading Prices..";

        await host.StopServerAsync();
        host.RestartServer();

        // The restarted server holds its seed again.
        await Until(() => reloading && Day(vm, 14).ManualPriceCell.MidPrice == 74.2m && vm is { IsBusy: false, IsPublisherEditor: true });
    }

    /// <summary>
    /// Builds one override point for each given day and value and replaces the whole override list
    /// of curve 1292, so any day not passed loses its override; for example (14, 74.6) leaves day
    /// 14 as the only override.
    /// </summary>
    private static Task PushOverrides(DashboardTestHost host, params (int Day, double Value)[] points)
    {
        var overrides = points.Select(p => new CurvePoint<DailyTenor>(new DailyTenor(new DateTime(2026, 12, p.Day)), p.Value)).ToList();
        var definition = AdminWrites.Clone(host.State.DailyOverrides.Single(d => d.Id == 1292), new { Overrides = overrides });
        return host.Get<IAdminApiServiceClient>().Update(new List<DerivedCurveDefinition> { new(new DerivedCurveDefinition<DailyTenor>(definition)) });
    }

    /// <summary>
    /// The single setting of curve 1292 as the server holds it now; Single throws if it is missing.
    /// </summary>
    private static PriceCurveSetting Setting(DashboardTestHost host) =>
        host.State.PriceCurveSettings.Single(s => s.PriceCurveDefinitionId == 1292);

    /// <summary>
    /// Applies the change to the server's current setting and sends the result, so fields the
    /// change leaves alone keep their server values.
    /// </summary>
    private static Task UpdateSetting(DashboardTestHost host, Func<PriceCurveSetting, PriceCurveSetting> change) =>
        host.Get<IAdminApiServiceClient>().Update(new List<PriceCurveSetting> { change(Setting(host)) });
}

/*
 * Flips the indicative-pricing switch and checks the IsTradeable flags in the server's state for
 * the price and FX settings whose PublisherId equals Admin. It also checks that the switch stays
 * disabled for the user "trader" once both settings streams have delivered.
 */
using System.Reactive.Linq;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.ToolBar.IndicativePricing.Controllers;
using JalrenorServer;
using Jalrenor.Tests.Support;
using static Jalrenor.Tests.ToolBar.ToolBarHost;
using static Jalrenor.Tests.Support.Wait;

namespace Jalrenor.Tests.ToolBar;

public class IndicativePricingTests
{
    private const int Admin = 1;

    private static IEnumerable<bool> PriceTradeable(DashboardTestHost host) =>
        host.State.PriceCurveSettings.Where(s => s.PublisherId == Admin).Select(s => s.IsTradeable);

    private static IEnumerable<bool> FxTradeable(DashboardTestHost host) =>
        host.State.FxCurveSettings.Where(s => s.PublisherId == Admin).Select(s => s.IsTradeable);

    [Fact]
    public async Task SwitchingToIndicative_MakesThePublishersCurvesUntradeable()
    {
        await using var host = await StartAsync();
        var pricing = host.Get<IIndicativePricingViewModelController>().ViewModel;
        await Until(() => pricing.IsEnabled);

        pricing.IsLivePricing = false;

        // All is true on an empty sequence, so this also passes if the server holds no settings
        // for that publisher.
        await Until(() => PriceTradeable(host).All(t => !t) && FxTradeable(host).All(t => !t));
        await Until(() => pricing.IsEnabled);
    }

    [Fact]
    public async Task SwitchingBackToLive_MakesTradeableOnlyTheCurvesThatWere()
    {
        await using var host = await StartAsync(state =>
        {
            var brent = state.PriceCurveSettings.Single(s => s.PriceCurveDefinitionId == 1);
            // The entry is replaced at the same index, so the settings keep their order for the
            // ordered comparison at the end of the test.
            state.PriceCurveSettings[state.PriceCurveSettings.IndexOf(brent)] = AdminWrites.Clone(brent, new { IsTradeable = false });
        });
        var pricing = host.Get<IIndicativePricingViewModelController>().ViewModel;
        await Until(() => pricing.IsEnabled);
        pricing.IsLivePricing = false;
        await Until(() => pricing.IsEnabled && PriceTradeable(host).All(t => !t));

        pricing.IsLivePricing = true;

        await Until(() => pricing.IsEnabled && FxTradeable(host).All(t => t));
        // Exactly one of the publisher's five price settings stays untradeable; the expected list
        // follows the order of the server's settings list.
        Assert.Equal([false, true, true, true, true], PriceTradeable(host));
    }

    [Fact]
    public async Task Switch_IsDisabledForUsersWhoPublishNoCurve()
    {
        await using var host = await StartAsync(userName: "trader");
        var pricing = host.Get<IIndicativePricingViewModelController>().ViewModel;

        // Waits for both settings streams to hold a non-null value first, so the assertion is not
        // met merely because the settings have not arrived yet.
        await host.Get<IPriceCurveSettingsProvider>().PriceCurveSettings.Where(s => s != null).FirstAsync();
        await host.Get<IFxCurveSettingsProvider>().FxCurveSettings.Where(s => s != null).FirstAsync();
        Assert.False(pricing.IsEnabled);
    }
}

/*
 * Checks the live price stream subscription service in a host whose Brent definition prices by
 * expiry dates. A refresh returns one stream per requested curve, in request order. The tests then
 * change a curve setting through the admin update service, and refresh with fewer curves to see
 * which streams carry on and which end.
 */
using System.Reactive.Linq;
using Jalrenor.DataContracts.Curve;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.PriceGrid.Model;
using Jalrenor.Gui.Common.PriceGrid.Services.PriceStream.LivePrice;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;

namespace Jalrenor.Tests.MarketsCommon;

public class LivePriceStreamTests
{
    /// <summary>
    /// Every awaited stream gives up after this long, so a missing price fails the test instead of
    /// hanging it.
    /// </summary>
    private static readonly TimeSpan Wait = TimeSpan.FromSeconds(15);

    private static PriceCurveDetails Details(LinkedCurve curve) => new(PriceCurveType.PriceCurve, curve, 2);

    [Fact]
    public async Task Streams_start_with_the_servers_prices_follow_updates_and_drop_curves_no_longer_shown()
    {
        await using var host = await MarketsPage.StartHostAsync();
        var sut = host.Get<ILivePriceStreamSubscriptionService>();

        var streams = await sut.RefreshPriceStreams([Details(MarketsPage.Brent), Details(MarketsPage.Gasoil)], false).Timeout(Wait);
        Assert.Equal([MarketsPage.Brent, MarketsPage.Gasoil], streams.Select(s => s.GetDetails().LinkedCurve));
        Assert.Equal(76.0, streams[0].PriceCurveSnapshot.MonthlyPrices.MidPrices[0]);
        Assert.Equal(690.0, streams[1].PriceCurveSnapshot.MonthlyPrices.MidPrices[0]);

        // Brent is no longer tradeable: the server re-prices it as stale.
        var stale = streams[0].PriceCurve.FirstAsync(c => c?.Validity == ValidityIndicator.Stale).Timeout(Wait);
        var brent = host.State.PriceCurveSettings.Single(s => s.PriceCurveDefinitionId == 1);
        await host.Get<IPriceCurveSettingAdminUpdateService>().Update(
            new PriceCurveSetting(1, brent.PublisherId, brent.IsPublishable, false, brent.IsVisible, brent.UseInactivityTimeout,
                brent.IsExternallySourced, brent.ExternallySourcedInactivityTimeoutMinutes, brent.ParentCurveDefinitionId, brent.Status) { Id = brent.Id },
            host.Get<ISchedulerProvider>().TaskPool);
        await stale;

        // LastOrDefaultAsync completes only when the Gasoil stream ends, which the refresh without
        // Gasoil must cause.
        var gasoilEnded = streams[1].PriceCurve.LastOrDefaultAsync().Timeout(Wait);
        var kept = await sut.RefreshPriceStreams([Details(MarketsPage.Brent)], false).Timeout(Wait);
        // Brent's stream is kept as the same instance, not rebuilt.
        Assert.Same(streams[0], Assert.Single(kept));
        await gasoilEnded;
    }

    [Fact]
    public async Task A_curve_the_server_does_not_know_is_returned_without_prices_after_the_wait()
    {
        await using var host = await MarketsPage.StartHostAsync();
        var sut = host.Get<ILivePriceStreamSubscriptionService>();

        // Definition 999 is not on the server; the call still returns both streams after the wait,
        // the unknown one with no snapshot.
        var streams = await sut.RefreshPriceStreams([Details(MarketsPage.Brent), Details(new LinkedCurve(999, PriceCurveDefinitionType.PriceCurve))], false).Timeout(Wait);

        Assert.NotNull(streams[0].PriceCurveSnapshot);
        Assert.Null(streams[1].PriceCurveSnapshot);
    }
}

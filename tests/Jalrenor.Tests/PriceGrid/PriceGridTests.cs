/*
 * Price grid tests against a started server. Each test builds one page through PriceGridPage,
 * waits for it to be shown, and then checks one of two things: what the grid shows from the seeded
 * server data, or that an edit made in the grid reaches the server state. The edits covered are a
 * manual override, a tenor premium and a chat price choice. A live price change is made by editing
 * host.State under its Sync lock and awaiting Broadcaster.Reprice.
 */
using Jalrenor.Gui.Markets.Common.Common;
using Jalrenor.Gui.PriceGrid.ViewModels.Column;
using Jalrenor.Tests.MarketsCommon;
using JalrenorServer;
using Microsoft.Extensions.DependencyInjection;
using static Jalrenor.Tests.PriceGrid.PriceGridPage;
using static Jalrenor.Tests.Support.Wait;

namespace Jalrenor.Tests.PriceGrid;

public class PriceGridTests
{
    [Fact]
    public async Task The_grid_builds_from_the_users_markets_with_the_servers_live_prices()
    {
        await using var host = await StartHostAsync();
        using var page = new PriceGridPage(host, Brent, BrentManual);
        await page.Shown();

        var live = Assert.Single(page.ViewModel.BandHeaderInfos.OfType<LivePriceHeaderBandInfo>());
        Assert.Equal("Brent Monthly", live.Header);
        Assert.Single(page.ViewModel.BandHeaderInfos.OfType<ManualPriceHeaderBandInfo>());
        Assert.True(page.ViewModel.ShowAddRowButton);
        // Brent's first seeded month, 202612, is priced at 76.
        Assert.Equal(76m, page.Months(Brent)[0].LivePrice.MidPrice.Value);
    }

    /// <summary>The seed's Brent manual curve holds 202701 = 75.5 and 202702 = 75.</summary>
    [Fact]
    public async Task The_servers_manual_overrides_are_shown_and_kept_when_one_is_published()
    {
        await using var host = await StartHostAsync();
        using var page = new PriceGridPage(host, Brent, BrentManual);
        await page.Shown();
        var band = Assert.Single(page.ViewModel.BandHeaderInfos.OfType<ManualPriceHeaderBandInfo>()).ManualPriceBandInfo;
        var months = page.Months(BrentManual);
        var month = months[0];
        // The first month, 202612, has no seeded override, while the next two show the seed's. The
        // second lambda builds the failure text from the first three overrides.
        await Until(() => months[1].ManualOverride.MidPrice == 75.5m && months[2].ManualOverride.MidPrice == 75m,
            () => string.Join(", ", months.Take(3).Select(m => m.ManualOverride.MidPrice)));

        month.ManualOverride.MidPrice = 81.25m;
        await Until(() => band.CanUpdateOverrides);
        band.UpdateOverridesCommand.Execute(null);

        await Until(() => host.State.ManualCurveDefinitions.Single(m => m.Id == 3).Overrides
            .Any(p => p.Tenor.Key == month.PriceCellInfo().Tenor.Key && p.Value == 81.25));
        // Publishing keeps the seeded overrides. Sorted by tenor, the server holds 202612 = 81.25,
        // 202701 = 75.5 and 202702 = 75.
        Assert.Equal([(202612, 81.25), (202701, 75.5), (202702, 75.0)], host.State.ManualCurveDefinitions.Single(m => m.Id == 3).Overrides
            .Select(p => (p.Tenor.ConvertToInt(), p.Value)).Order());
    }

    [Fact]
    public async Task A_tenor_premium_edit_is_published_to_the_server()
    {
        await using var host = await StartHostAsync();
        using var page = new PriceGridPage(host, Brent);
        await page.Shown();
        var header = Assert.Single(page.ViewModel.BandHeaderInfos.OfType<LivePriceHeaderBandInfo>());
        // Premiums are turned on only once CanShowPremiums is true. The month used is the one
        // carrying publisher tenor premium 1.
        await Until(() => header.CanShowPremiums);
        header.ShowPremiums = true;
        await Until(() => page.Months(Brent).Any(c => c.TenorPremium.Model().PublisherTenorPremiumId == 1));
        var month = page.Months(Brent).First(c => c.TenorPremium.Model().PublisherTenorPremiumId == 1);

        // A bid margin of 0.5 makes the update command executable. The server must then list it
        // for curve 1 at the same tenor.
        month.TenorPremium.BidMargin.Margin.Value = 0.5m;
        await Until(() => header.PremiumsBandInfo.UpdatePremiumsCommand.CanExecute());
        header.PremiumsBandInfo.UpdatePremiumsCommand.Execute();

        await Until(() => host.State.PublisherTenorPremiums.Any(p => p.PriceCurveId == 1 &&
            p.TenorPremiums.Any(t => t.Tenor.Key == month.PriceCellInfo().Tenor.Key && t.BidMargin == 0.5)));
    }

    [Fact]
    public async Task Choosing_the_chat_price_for_a_tenor_saves_the_users_chat_tenors()
    {
        await using var host = await StartHostAsync();
        using var page = new PriceGridPage(host, Brent, BrentManual);
        await page.Shown();
        var month = page.Months(BrentManual)[0];
        // The chat price is chosen only once the cell allows it. The choice is saved against user
        // admin for curve 3 at that month's tenor.
        await Until(() => month.ManualOverride.CanUseChatPrice);

        month.ManualOverride.UseChatPrice = true;

        await Until(() => host.State.Users.Single(u => u.UserName == "admin").ChatTenorSelections
            .Any(s => s.PriceCurveDefinitionId == 3 && s.Tenor == month.PriceCellInfo().Tenor.Key));
    }

    [Fact]
    public async Task A_month_the_server_sends_without_a_price_shows_no_price_and_no_change()
    {
        await using var host = await StartHostAsync();
        using var page = new PriceGridPage(host, Brent);
        await page.Shown();
        var month = page.Months(Brent)[0];
        await Until(() => month.LivePrice.MidPrice.Value == 76m);

        lock (host.State.Sync)
        {
            var prices = host.State.CurvePrices.Single(p => p.Curve == Brent).Monthly;
            // A null price is sent for the first month. The grid must then show neither a price
            // nor a change, with price direction None.
            prices[0] = new(prices[0].Tenor, null);
        }
        await host.Server.App.Services.GetRequiredService<Broadcaster>().Reprice();

        await Until(() => month.LivePrice.MidPrice.Value == null && month.ChangeOnClose.PriceChange.Value == null,
            () => $"{month.LivePrice.MidPrice.Value} {month.ChangeOnClose.PriceChange.Value}");
        Assert.Equal(PriceDirection.None, month.LivePrice.PriceDirection);
    }
}

/*
 * Removes a price band from a markets page showing Brent and Gasoil, and checks both the page's
 * markets list and its saved filter.
 */
using Jalrenor.Gui.Markets.Common.Services.Filter;

namespace Jalrenor.Tests.MarketsCommon;

public class RemovePriceBandTests
{
    [Fact]
    public async Task Removing_a_band_drops_its_market_from_the_page_and_the_saved_filter()
    {
        await using var host = await MarketsPage.StartHostAsync();
        using var page = new MarketsPage(host, MarketsPage.Brent, MarketsPage.Gasoil);
        await page.Next(UserMarketsFilterUpdateReason.MarketsLoaded);

        // Asked for before the removal, so the list that the removal causes cannot be missed.
        var next = page.Next(UserMarketsFilterUpdateReason.SelectedCurveDefinitionRemoved);
        page.RemoveBand.RemovePriceBand(MarketsPage.Gasoil);

        var args = await next;
        Assert.Equal([MarketsPage.Brent], args.UserMarkets.Select(m => m.LinkedCurve));
        Assert.Equal([MarketsPage.Brent], page.SavedFilter());
    }
}

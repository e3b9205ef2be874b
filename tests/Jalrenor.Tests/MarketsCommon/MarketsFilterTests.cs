/*
 * Checks the markets filter dialog end to end: selecting Gasoil Monthly and applying it must give
 * the page's next markets list and saved filter as Gasoil and close the dialog, and disposing the
 * filter must complete its data source.
 */
using Jalrenor.Gui.Markets.Common.Services.Filter;

namespace Jalrenor.Tests.MarketsCommon;

public class MarketsFilterTests
{
    [Fact]
    public async Task Selecting_a_market_in_the_filter_dialog_shows_it_and_saves_the_page_filter()
    {
        await using var host = await MarketsPage.StartHostAsync();
        using var page = new MarketsPage(host);
        await page.Next(UserMarketsFilterUpdateReason.MarketsLoaded);

        var vm = page.Filter.ViewModel;
        Assert.True(vm.ShowDialog);
        Assert.Equal(["Crude", "Products"], vm.CurveGroupRegions.Select(g => g.GroupHeader).Order());
        var gasoil = vm.CurveGroupRegions.SelectMany(g => g.CurveRegionFilters).SelectMany(r => r.Items).Single(i => i.Name == "Gasoil Monthly");
        Assert.True(gasoil.CanSelect);

        gasoil.IsSelected = true;
        // Asked for before applying, so a list given during Execute is not missed.
        var next = page.Next(UserMarketsFilterUpdateReason.ManualSelection);
        vm.ApplyFilterChangesCommand.Execute();

        var args = await next;
        Assert.Equal([MarketsPage.Gasoil], args.UserMarkets.Select(m => m.LinkedCurve));
        Assert.Equal([MarketsPage.Gasoil], page.SavedFilter());
        Assert.False(vm.ShowDialog);

        var released = false;
        // The completion callback shows whether disposing the filter ends its data source's
        // stream.
        using var connection = page.Filter.DataSource.Connect().Subscribe(_ => { }, () => released = true);
        page.Filter.Dispose();
        Assert.True(released);
    }
}

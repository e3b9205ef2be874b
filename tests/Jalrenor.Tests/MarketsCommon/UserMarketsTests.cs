/*
 * Checks the user markets a markets page builds. A new user with nothing saved gets the filter
 * dialog with the seeded curves to pick from. A page showing Brent and Gasoil loses Gasoil from
 * its list and from its saved filter once Gasoil's setting is made not visible.
 */
using System.Reactive.Linq;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;
using Jalrenor.Gui.Markets.Common;
using Jalrenor.Gui.Markets.Common.Services.Filter;
using Jalrenor.Tests.Support;
using Microsoft.Extensions.DependencyInjection;
using ServiceCollection.Extensions.Modules;
using static Jalrenor.Tests.Support.Wait;

namespace Jalrenor.Tests.MarketsCommon;

public class UserMarketsTests
{
    [Fact]
    public async Task A_new_user_finds_the_seeds_markets_in_the_filter()
    {
        // Connected at start, with the seed as it is and no curves saved for the page.
        await using var host = await DashboardTestHost.StartAsync(s =>
        {
            s.RegisterModule<PriceGridCommonModule>();
            s.RegisterModule<MarketsCommonModule>();
            s.AddTransient<IRemovePriceBandService, RemovePriceBandService>();
        });
        using var page = new MarketsPage(host);

        await page.Next(UserMarketsFilterUpdateReason.MarketsLoaded);
        var vm = page.Filter.ViewModel;
        Assert.True(vm.ShowDialog);
        // Gasoil's own monthly curve is offered in the dialog and can be selected.
        var gasoil = vm.CurveGroupRegions.SelectMany(g => g.CurveRegionFilters).SelectMany(r => r.Items).Single(i => i.Name == "Gasoil Monthly");
        Assert.True(gasoil.CanSelect);
    }

    [Fact]
    public async Task Markets_come_from_the_users_curves_and_follow_a_publication_change()
    {
        await using var host = await MarketsPage.StartHostAsync();
        using var page = new MarketsPage(host, MarketsPage.Brent, MarketsPage.Gasoil);

        var loaded = await page.Next(UserMarketsFilterUpdateReason.MarketsLoaded);
        Assert.Equal([MarketsPage.Brent, MarketsPage.Gasoil], loaded.UserMarkets.Select(m => m.LinkedCurve));
        // The full list holds more than the page shows: the manual Brent curve can be selected but
        // is not selected.
        var all = await page.Markets.UserMarkets.FirstAsync(m => m != null);
        Assert.Contains(all, m => m.IsManual && m.Name == "Brent Manual" && m.CanSelect && !m.IsSelected);

        // The publisher hides Gasoil: it leaves the page and the page's saved filter.
        var gasoil = host.State.PriceCurveSettings.Single(s => s.PriceCurveDefinitionId == 2);
        // Gasoil's setting, copied with visibility set to false.
        var hidden = new PriceCurveSetting(2, gasoil.PublisherId, gasoil.IsPublishable, gasoil.IsTradeable, false, gasoil.UseInactivityTimeout,
            gasoil.IsExternallySourced, gasoil.ExternallySourcedInactivityTimeoutMinutes, gasoil.ParentCurveDefinitionId, gasoil.Status) { Id = gasoil.Id };
        // Asked for before the update, so the list that the change causes is not missed.
        var next = page.Next(UserMarketsFilterUpdateReason.PublicationSettings);
        await host.Get<IPriceCurveSettingAdminUpdateService>().Update(hidden, host.Get<ISchedulerProvider>().TaskPool);

        var changed = await next;
        Assert.Equal([MarketsPage.Brent], changed.UserMarkets.Select(m => m.LinkedCurve));
        // The page's settings follow the list on the thread that delivered it.
        await Until(() => page.SavedFilter().SequenceEqual([MarketsPage.Brent]));
    }
}

using Jalrenor.DataContracts;
using Jalrenor.Gui.Common.PriceGrid;
using Jalrenor.Gui.Dashboard.DailyPricing;
using Jalrenor.Gui.Dashboard.DailyPricing.Controllers;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels;
using Jalrenor.Gui.Dashboard.DailyPricing.ViewModels.Bands;
using Jalrenor.Tests.Support;
using ServiceCollection.Extensions.Modules;

namespace Jalrenor.Tests.DailyPricing;

/// <summary>The daily grid opened through its module, and the waits its tests share.</summary>
internal static class DailyPricingGrid
{
    /// <summary>Polls; a read that meets the grid mid-rebuild counts as not yet.</summary>
    internal static Task Until(Func<bool> condition) => Wait.Until(() =>
    {
        try { return condition(); }
        catch (InvalidOperationException) { return false; }
    });

    /// <summary>
    /// Opens the daily grid of Dated Brent Daily (1292, published by admin; seeded override 74.2 on 14 Dec 2026,
    /// live mids from 74.0 up by 0.05 a business day, margin child curve 1293) once it has loaded.
    /// </summary>
    /// <param name="reconnectDelaysSeconds">The automatic reconnect's delays (the test host's default if null).</param>
    internal static async Task<(DashboardTestHost Host, DailyPricingViewModel ViewModel)> Start(List<int>? reconnectDelaysSeconds = null)
    {
        var host = await DashboardTestHost.StartAsync(s =>
        {
            s.RegisterModule<PriceGridCommonModule>();
            s.RegisterModule<DailyPricingModule>();
        }, connect: false, reconnectDelaysSeconds: reconnectDelaysSeconds);
        // Made before the connections start, as on the UI thread its injected services are set before the first load.
        var vm = host.Get<IDailyPricingViewModelController>().ViewModel;
        await host.ConnectAsync();
        // The row and band edit handlers are switched on last, after the busy flag is cleared.
        await Until(() => vm.GridLoaded && !vm.IsBusy
                          && ManualCurve(vm).EfpBand.SubscribeUpdates);
        // The pushes that follow the first load (more loads and updates of the rows) are applied before a test edits.
        await Wait.Quiet();
        return (host, vm);
    }

    internal static DailyPriceRowViewModel Day(DailyPricingViewModel vm, int day) =>
        vm.DailyPriceRows.Single(r => r.RowTenorType == RowTenorType.DailyTenor && r.DailyTenor == new DailyTenor(new DateTime(2026, 12, day)));

    internal static ManualCurveBandHeader ManualCurve(DailyPricingViewModel vm) =>
        vm.BandHeaders.Single(b => b.ManualCurveBandHeader != null).ManualCurveBandHeader;

    internal static TenorPremiumsBandHeader TenorPremiums(DailyPricingViewModel vm) =>
        vm.BandHeaders.Single(b => b.TenorPremiumsBandHeader != null).TenorPremiumsBandHeader;
}

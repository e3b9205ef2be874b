/*
 * Runs the FX price grid module on a connected test host and follows one view model through three
 * stages. These are its first load, a pips buffer change pushed through the admin client, and the
 * creation of a new FX curve definition, which adds a column and a price cell per row.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.AdminActions;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Fx.PriceGrid;
using Jalrenor.Gui.Fx.PriceGrid.Controllers;
using Jalrenor.Tests.Support;
using ServiceCollection.Extensions.Modules;

namespace Jalrenor.Tests.FxPriceGrid;

public class FxPriceGridTests
{
    /// <summary>
    /// Hides Wait.Until with a 30 second timeout for this class's waits.
    /// </summary>
    private static Task Until(Func<bool> condition) => Wait.Until(condition, timeout: TimeSpan.FromSeconds(30));

    [Fact]
    public async Task Grid_IsBuiltFromTheFxCurves_TicksAndIsRebuiltOnANewDefinition()
    {
        await using var host = await DashboardTestHost.StartAsync(s => s.RegisterModule<FxPriceGridModule>());
        using var controller = host.Get<IFxPriceGridViewModelController>();
        var vm = controller.ViewModel;
        Assert.Equal("Loading FX Prices...", vm.BusyText);

        await Until(() => !vm.IsBusy);
        // One tenor column comes first, then one price column per curve, bound by index into
        // PriceCells.
        Assert.Equal(new[] { "Tenor", "PriceCells[0]", "PriceCells[1]" }, vm.ColumnInfos.Select(c => c.BindingPath));
        Assert.Equal(new[] { null, "EUR/USD", "GBP/USD" }, vm.ColumnInfos.Select(c => c.Header));
        Assert.Equal(13, vm.FxPriceRows.Count);
        Assert.Equal("M202612", vm.FxPriceRows[0].Tenor);
        var eurUsd = vm.FxPriceRows[0].PriceCells[0];
        Assert.Equal(1.085, (eurUsd.Bid!.Value + eurUsd.Ask!.Value) / 2, 9);

        // A 50 pips buffer in every period re-prices the curve at mid -/+ 0.005.
        var periods = new[] { new PipsBufferPeriod(true, TimeSpan.Zero, 50), new PipsBufferPeriod(false, TimeSpan.Zero, 50) };
        await host.Get<IAdminApiServiceClient>().Update(new List<FxCurvePipsBuffer> { new(1, periods, EntityStatus.Active) });
        await Until(() => Math.Abs(eurUsd.Bid!.Value - 1.080) < 1e-9);
        Assert.Equal(1.090, eurUsd.Ask!.Value, 9);

        // The new definition adds a third curve, giving four columns including the tenor column.
        await host.Get<IAdminApiServiceClient>().Action(new List<ManageFxCurveDefinitionAction> { new(OperationType.Create, 0, 1, 4, 24) });
        await Until(() => vm.ColumnInfos.Count == 4);
        Assert.Equal("USD/JPY", vm.ColumnInfos[3].Header);
        Assert.Equal(3, vm.FxPriceRows[0].PriceCells.Count);
    }
}

/*
 * Runs the FX premiums module against a connected test host with its toolbar view model attached,
 * and waits for both FX curves to load before each test. One test adds, rejects, removes and
 * re-adds pips buffer periods on EUR/USD, then checks the dialogs and the saved period in the
 * host's server state. The other changes a curve setting through the admin client and checks that
 * only that curve loses edit rights.
 */
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.ToolBar;
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;
using Jalrenor.Gui.Fx.Premiums;
using Jalrenor.Gui.Fx.Premiums.Controllers;
using Jalrenor.Gui.Fx.Premiums.ViewModels;
using Jalrenor.Tests.Support;
using ServiceCollection.Extensions.Modules;
using static Jalrenor.Tests.Support.Wait;

namespace Jalrenor.Tests.FxPremiums;

public class FxPremiumsTests
{
    private static async Task<(DashboardTestHost Host, FxPremiumsViewModel ViewModel, FxPremiumsToolBarViewModel ToolBar)> Start()
    {
        var host = await DashboardTestHost.StartAsync(s => s.RegisterModule<FxPremiumsModule>());
        var toolBar = new FxPremiumsToolBarViewModel();
        host.Get<IFxPremiumsToolBarService>().Attach(toolBar);
        var viewModel = host.Get<IFxPremiumsViewModelController>().ViewModel;
        // Both curves must be in the grid before the tests index into FxCurvePipsGui.
        await Until(() => viewModel.FxCurvePipsGui.Count == 2);
        return (host, viewModel, toolBar);
    }

    [Fact]
    public async Task EditAndSaveCurvePeriods_ReachesTheServerAndClosesTheDialogs()
    {
        var (host, vm, toolBar) = await Start();
        await using var _ = host;
        var eurUsd = vm.FxCurvePipsGui[0];
        Assert.Equal(("EUR/USD", true, 4), (eurUsd.CurrencyPair, eurUsd.AllowEdit, eurUsd.FxCurvePips.Count));

        vm.SelectedFxCurvePipsGui = eurUsd;
        Assert.True(vm.AddNewFxCurvePeriodCommand.CanExecute());
        // Update stays off until a period is added.
        Assert.False(toolBar.UpdateCommand.CanExecute());

        // The new row (non-business day, 00:00:00) repeats the seeded non-business-day row, so saving is refused.
        vm.AddNewFxCurvePeriodCommand.Execute();
        Assert.True(toolBar.UpdateCommand.CanExecute());
        toolBar.UpdateCommand.Execute();
        Assert.True(vm.ShowDialog);
        Assert.Equal(new[] { "Duplicate period added. Please remove to continue." }, vm.MessageDialog.DialogMessages);
        vm.MessageDialog.DialogOkCommand.Execute();
        Assert.False(vm.ShowDialog);

        // Index 4 is the fifth row, which is the duplicate added after the four seeded ones.
        vm.SelectedFxPipsBufferPeriodGui = eurUsd.FxCurvePips[4];
        Assert.True(vm.RemoveFxCurvePeriodCommand.CanExecute());
        vm.RemoveFxCurvePeriodCommand.Execute();
        // With no period selected, Remove is disabled.
        vm.SelectedFxPipsBufferPeriodGui = null;
        Assert.False(vm.RemoveFxCurvePeriodCommand.CanExecute());
        vm.AddNewFxCurvePeriodCommand.Execute();
        // A 12:00 start no longer repeats the seeded row, so this save goes through.
        eurUsd.FxCurvePips[4].StartTime = TimeSpan.FromHours(12);
        eurUsd.FxCurvePips[4].PipsBuffer = 7;
        toolBar.UpdateCommand.Execute();

        await Until(() => vm.ShowCompletedDialog);
        Assert.Equal("EUR/USD successfully updated.", vm.MessageDialog.DialogMessage);
        Assert.False(vm.IsBusy);
        // Read from the host's server state, which shows the change went through the client and
        // not only into the view model.
        var saved = host.State.FxCurvePipsBuffers.Single(b => b.FxCurveId == 1).PipsBufferPeriods.Last();
        Assert.Equal((false, TimeSpan.FromHours(12), 7), (saved.IsBusinessDay, saved.StartTime, saved.PipsBuffer));
        vm.MessageDialog.CompletedDialogOkCommand.Execute();
        Assert.False(vm.ShowCompletedDialog);
    }

    [Fact]
    public async Task CurveHandedToAnotherPublisher_CanNoLongerBeEdited()
    {
        var (host, vm, _) = await Start();
        await using var __ = host;
        var setting = host.State.FxCurveSettings.Single(s => s.FxCurveDefinitionId == 2);

        // Only the first two constructor values differ from the seeded setting. The rest are
        // copied, so nothing else changes.
        await host.Get<IAdminApiServiceClient>().Update(new List<FxCurveSetting>
        {
            new(2, 2, setting.SpreadMultiplier, setting.IsPublishable, setting.IsTradeable, setting.Status)
        });

        await Until(() => !vm.FxCurvePipsGui[1].AllowEdit);
        vm.SelectedFxCurvePipsGui = vm.FxCurvePipsGui[1];
        Assert.False(vm.AddNewFxCurvePeriodCommand.CanExecute());
        Assert.True(vm.FxCurvePipsGui[0].AllowEdit);
    }
}

/*
 * Drives the premiums editor view model against the seeded Brent Monthly premiums, with a toolbar
 * attached through the editor toolbar service. Start waits for the curve list, selects Brent
 * Monthly and waits until the premiums show. The tests then edit rows and fees and watch the
 * toolbar's validation text and command states. They also check what update writes to the server
 * state and what undo restores.
 */
using Jalrenor.Gui.Dashboard.Common.Services.ToolBar;
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;
using Jalrenor.Gui.Dashboard.Premiums;
using Jalrenor.Gui.Dashboard.Premiums.Controllers;
using Jalrenor.Gui.Dashboard.Premiums.ViewModels;
using Jalrenor.Tests.Support;
using ServiceCollection.Extensions.Modules;
using static Jalrenor.Tests.Support.Wait;

namespace Jalrenor.Tests.Premiums;

public class PremiumsEditorTests
{
    /// <summary>Opens the editor on Brent Monthly (seeded: volume 1000 at 0.05/0.05, validity 30 s, five fees).</summary>
    private static async Task<(DashboardTestHost Host, PremiumsEditorViewModel ViewModel, AdminUpdateToolBarViewModel ToolBar)> Start()
    {
        var host = await DashboardTestHost.StartAsync(s => s.RegisterModule<PremiumsModule>());
        var toolBar = new AdminUpdateToolBarViewModel();
        // Attaching the toolbar gives the tests the update and undo commands and the validation
        // text that the editor drives.
        host.Get<IPremiumsEditorToolBarService>().Attach(toolBar);
        var vm = host.Get<IPremiumsEditorViewModelController>().ViewModel;
        await Until(() => vm.PriceCurveDefinitions is { Count: > 0 });
        vm.SelectedPriceCurveDefinition = vm.PriceCurveDefinitions!.Single(d => d.Name == "Brent Monthly");
        await Until(() => vm.ShowPremiums);
        return (host, vm, toolBar);
    }

    [Fact]
    public async Task AddedRowIsValidatedSortedAndSavedWithTheFees()
    {
        var (host, vm, toolBar) = await Start();
        await using var _ = host;
        Assert.Equal(["Brent Manual", "Brent Monthly", "Dated Brent Daily"], vm.PriceCurveDefinitions!.Select(d => d.Name));
        Assert.Equal(("Threshold (Barrels)", true), (vm.UnitOfMeasureText, vm.CanEditPremiums));
        Assert.Equal([1000], vm.VolumePremiums.Select(r => r.Threshold));
        // The only row cannot be deleted, and with nothing changed, update is off.
        Assert.False(vm.VolumePremiums[0].CanDelete);
        Assert.False(toolBar.UpdateCommand.CanExecute());

        vm.AddVolumePremiumCommand.Execute();
        var added = vm.VolumePremiums[1];
        // While the new row is incomplete, no other row can be added.
        Assert.False(vm.CanAddVolumePremiums);
        added.Threshold = 1000;
        Assert.True(added.IsDuplicate);
        Assert.False(toolBar.UpdateCommand.CanExecute());
        Assert.Equal("Duplicate threshold 1000", toolBar.ValidationText);
        added.Threshold = null;
        Assert.False(added.IsDuplicate);

        added.Threshold = 500;
        added.BidMargin = 0.02;
        vm.PriceCurveFees.BrokerageFee = 0.04;
        // With threshold 500, the new row sorts ahead of the 1000 row.
        Assert.Same(added, vm.VolumePremiums[0]);
        Assert.True(vm.PriceCurveFees.BrokerageFeeChanged);
        Assert.True(vm.CanAddVolumePremiums && added.CanDelete);
        Assert.True(toolBar.UpdateCommand.CanExecute());

        toolBar.UpdateCommand.Execute();

        // The save is asynchronous, so the server state is polled until both volume rows are
        // there; the saved rows keep ascending order, the validity row and the new brokerage fee.
        await Until(() => host.State.PriceCurvePremiums.Single(p => p.PriceCurveId == 1).Volume.Count == 2);
        var saved = host.State.PriceCurvePremiums.Single(p => p.PriceCurveId == 1);
        Assert.Equal([(500, 0.02), (1000, 0.05)], saved.Volume.Select(v => (v.ThresholdInUoM, v.BidMargin)));
        Assert.Equal([30], saved.Validity.Select(v => v.ThresholdInSeconds));
        Assert.Equal(0.04, saved.Fees.BrokerageFee);
        // After the save the editor reloads: the new row is no longer marked new, and update turns
        // off.
        await Until(() => !vm.IsBusy && vm.VolumePremiums.Count == 2 && !vm.VolumePremiums[0].NewRecord);
        Assert.False(toolBar.UpdateCommand.CanExecute());
    }

    [Fact]
    public async Task EveryListedCurveOpens_OneWithoutPremiumsWithTheDefaultVolumeRowAndNoFees()
    {
        var (host, vm, _) = await Start();
        await using var _ = host;

        foreach (var curve in vm.PriceCurveDefinitions!.Where(d => d.Name != "Brent Monthly"))
        {
            vm.SelectedPriceCurveDefinition = curve;
            // Polled until the editor's model belongs to the selected curve.
            await Until(() => vm.Model().PriceCurveId == curve.Model().Id, () => curve.Name);

            // A curve without premiums shows one default volume row with no threshold and zero
            // margins, not marked new; it has no validity rows and zero fees.
            Assert.Equal([((int?)null, 0.0, 0.0)], vm.VolumePremiums.Select(r => (r.Threshold, r.BidMargin, r.AskMargin)));
            Assert.False(vm.VolumePremiums[0].NewRecord);
            Assert.Empty(vm.ValidityPremiums);
            Assert.Equal((0.0, 0.0), (vm.PriceCurveFees.BrokerageFee, vm.PriceCurveFees.ClearingFee));
        }
    }

    [Fact]
    public async Task MarginBeyondTheCurvePrecision_BlocksUpdate_AndUndoRestoresTheRows()
    {
        var (host, vm, toolBar) = await Start();
        await using var _ = host;
        var row = vm.VolumePremiums[0];

        // 0.123 has three decimal places, one more than the curve allows.
        row.AskMargin = 0.123;
        Assert.False(row.IsValid);
        Assert.Equal("Margins allow at most 2 decimal places", toolBar.ValidationText);
        Assert.False(toolBar.UpdateCommand.CanExecute());
        Assert.True(toolBar.UndoCommand.CanExecute());

        // A validity row is deleted as a second change, and a single undo restores both changes
        // and turns undo off.
        vm.ValidityPremiums[0].DeleteCommand!.Execute();
        toolBar.UndoCommand.Execute();

        Assert.Equal([(1000, 0.05)], vm.VolumePremiums.Select(r => (r.Threshold, r.AskMargin)));
        Assert.False(vm.ValidityPremiums[0].IsDeleted);
        Assert.False(toolBar.UndoCommand.CanExecute());
        Assert.False(toolBar.ShowValidationIcon);
    }
}

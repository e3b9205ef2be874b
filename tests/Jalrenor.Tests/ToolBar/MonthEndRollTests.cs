/*
 * Tests the toolbar's month-end roll: each test seeds the server state through ToolBarHost before
 * the hubs connect, waits until the roll button is enabled, then drives the prompt and progress
 * dialog view models by their commands. The assertions check both the dialog flags and the roll
 * status the server holds for the current roll month. Successful, declined and rejected rolls are
 * covered, as are curves that fail the roll checks.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Controllers;
using JalrenorServer;
using static Jalrenor.Tests.ToolBar.ToolBarHost;
using static Jalrenor.Tests.Support.Wait;

namespace Jalrenor.Tests.ToolBar;

public class MonthEndRollTests
{
    [Fact]
    public async Task ConfirmedRoll_ReachesTheServer_AndShowsCompleted()
    {
        // NotRolled removes any status for the roll month, keeps only the first override of each
        // curve and opens the roll window, so the roll checks pass.
        await using var host = await StartAsync(NotRolled);
        var rollPrices = host.Get<IEomRollToolBarViewModelController>().ViewModel.RollPrices;
        var prompt = host.Get<IRollPricesPromptDialogViewModelController>().ViewModel;
        var progress = host.Get<IRollPricesDialogViewModelController>().ViewModel;
        // The roll status is worked out after the hubs connect, so executing the command earlier
        // would find the button still disabled.
        await UntilRollEnabled(host, rollPrices);

        rollPrices.MonthEndRollCommand.Execute();
        Assert.True(prompt.ShowDialog);
        // The button stays disabled while the prompt is open, which stops a second roll being
        // requested.
        Assert.False(rollPrices.MonthEndRollCommand.CanExecute());
        prompt.DialogYesCommand.Execute();

        Assert.True(progress.ShowDialog);
        // The roll finishes asynchronously, and the OK button only shows once the progress dialog
        // reaches its final state.
        await Until(() => progress.ShowOkButton);
        // At the end the spinner is hidden, Completed is shown and the prompt has closed.
        Assert.Equal((false, true, false), (progress.ShowProgress, progress.ShowCompleted, prompt.ShowDialog));
        Assert.Equal(RollStatus.Complete, ServerRollStatus(host));
        // The last-roll text is waited for separately because it can be updated after the dialog
        // has already finished.
        await Until(() => rollPrices.LastRollText?.StartsWith("Rolled on ") == true);
        Assert.True(rollPrices.ShowLastRollCompleted);
        // Once the month has rolled, the button stays disabled.
        Assert.False(rollPrices.MonthEndRollCommand.CanExecute());
    }

    [Fact]
    public async Task CancelledPrompt_SendsNothing_AndEnablesTheButtonAgain()
    {
        await using var host = await StartAsync(NotRolled);
        var rollPrices = host.Get<IEomRollToolBarViewModelController>().ViewModel.RollPrices;
        var prompt = host.Get<IRollPricesPromptDialogViewModelController>().ViewModel;
        await UntilRollEnabled(host, rollPrices);

        rollPrices.MonthEndRollCommand.Execute();
        prompt.DialogNoCommand.Execute();

        Assert.False(prompt.ShowDialog);
        Assert.True(rollPrices.MonthEndRollCommand.CanExecute());
        // Null means the server has no status entry for the roll month, so nothing was sent.
        Assert.Null(ServerRollStatus(host));
    }

    [Fact]
    public async Task RejectedRoll_ShowsFailed_AndOkClearsTheDialogForTheNextRun()
    {
        await using var host = await StartAsync(NotRolled);
        var rollPrices = host.Get<IEomRollToolBarViewModelController>().ViewModel.RollPrices;
        var prompt = host.Get<IRollPricesPromptDialogViewModelController>().ViewModel;
        var progress = host.Get<IRollPricesDialogViewModelController>().ViewModel;
        await UntilRollEnabled(host, rollPrices);
        // Removing the admin user makes the server refuse the roll with access denied.
        DenyAccess(host);

        rollPrices.MonthEndRollCommand.Execute();
        prompt.DialogYesCommand.Execute();

        await Until(() => progress.ShowOkButton);
        Assert.Equal((false, true), (progress.ShowCompleted, progress.ShowFailed));
        Assert.Null(ServerRollStatus(host));
        // OK resets every flag, so the next roll opens with a clean dialog.
        progress.DialogOkCommand.Execute();
        Assert.Equal((false, false, false, false), (progress.ShowDialog, progress.ShowProgress, progress.ShowFailed, progress.ShowOkButton));
    }

    /// <summary>The seed's flat-price curve has an anchor and 2 overrides; of the plain manual curves, the one with 3 overrides fails, the one with 4 passes.</summary>
    [Fact]
    public async Task CurvesBreakingTheRollChecks_AreListedUnderTheRulesThePromptStates()
    {
        await using var host = await StartAsync(state =>
        {
            // Single throws unless exactly one seeded curve has the flat-price roll action. The
            // curve is taken before NotRolled runs.
            var flatPrice = state.ManualCurveDefinitions.Single(m => m.EomRollAction == EomRollAction.SetToFlatPriceCurve);
            NotRolled(state);
            // The curve list is replaced after NotRolled, so only these three curves are checked.
            state.ManualCurveDefinitions =
            [
                flatPrice,
                AdminWrites.Clone(flatPrice, new { Id = 4, Name = "Gasoil Manual", EomRollAction = (EomRollAction?)null, Overrides = Points(202701, 202702, 202703) }),
                AdminWrites.Clone(flatPrice, new { Id = 5, Name = "Jet Manual", EomRollAction = (EomRollAction?)null, Overrides = Points(202701, 202702, 202703, 202704) })
            ];
        });
        var rollPrices = host.Get<IEomRollToolBarViewModelController>().ViewModel.RollPrices;

        // The text is set after the flag.
        await Until(() => rollPrices.ShowValidationFailed && rollPrices.ValidationText != null);

        // Each failing rule gets a heading, the names of its failing curves and then a blank line.
        // The Jet curve, with 4 overrides, passes and is not listed.
        Assert.Equal(string.Join(Environment.NewLine, "The following flat price curves have more than 1 override :", "Brent Manual", "",
            "The following manual curves have 3 or less overrides :", "Gasoil Manual", ""), rollPrices.ValidationText);
        // A failed check keeps the roll disabled.
        Assert.False(rollPrices.MonthEndRollCommand.CanExecute());
    }

    /// <summary>
    /// Builds one point per month tenor at a fixed price of 75.0. For example, Points(202701,
    /// 202702) gives two points.
    /// </summary>
    private static List<CurvePoint<MonthlyTenor>> Points(params int[] months) =>
        months.Select(month => new CurvePoint<MonthlyTenor>(new MonthlyTenor(month), 75.0)).ToList();
}

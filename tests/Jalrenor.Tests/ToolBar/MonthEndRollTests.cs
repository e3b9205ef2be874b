using Jalrenor.DataContracts;
using Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Controllers;
using static Jalrenor.Tests.ToolBar.ToolBarHost;
using static Jalrenor.Tests.Support.Wait;

namespace Jalrenor.Tests.ToolBar;

public class MonthEndRollTests
{
    [Fact]
    public async Task ConfirmedRoll_ReachesTheServer_AndShowsCompleted()
    {
        await using var host = await StartAsync(NotRolled);
        var rollPrices = host.Get<IEomRollToolBarViewModelController>().ViewModel.RollPrices;
        var prompt = host.Get<IRollPricesPromptDialogViewModelController>().ViewModel;
        var progress = host.Get<IRollPricesDialogViewModelController>().ViewModel;
        await UntilRollEnabled(host, rollPrices);

        rollPrices.MonthEndRollCommand.Execute();
        Assert.True(prompt.ShowDialog);
        Assert.False(rollPrices.MonthEndRollCommand.CanExecute());
        prompt.DialogYesCommand.Execute();

        Assert.True(progress.ShowDialog);
        await Until(() => progress.ShowOkButton);
        Assert.Equal((false, true, false), (progress.ShowProgress, progress.ShowCompleted, prompt.ShowDialog));
        Assert.Equal(RollStatus.Complete, ServerRollStatus(host));
        await Until(() => rollPrices.LastRollText?.StartsWith("Rolled on ") == true);
        Assert.True(rollPrices.ShowLastRollCompleted);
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
        DenyAccess(host);

        rollPrices.MonthEndRollCommand.Execute();
        prompt.DialogYesCommand.Execute();

        await Until(() => progress.ShowOkButton);
        Assert.Equal((false, true), (progress.ShowCompleted, progress.ShowFailed));
        Assert.Null(ServerRollStatus(host));
        progress.DialogOkCommand.Execute();
        Assert.Equal((false, false, false, false), (progress.ShowDialog, progress.ShowProgress, progress.ShowFailed, progress.ShowOkButton));
    }
}

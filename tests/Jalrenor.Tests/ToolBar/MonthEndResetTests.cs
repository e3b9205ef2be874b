/*
 * Runs a confirmed month-end reset from the toolbar and checks the dialogs, the server's roll
 * status, the reset command and the popup. It also checks that the reset button is hidden for the
 * user "trader".
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Controllers;
using static Jalrenor.Tests.ToolBar.ToolBarHost;
using static Jalrenor.Tests.Support.Wait;

namespace Jalrenor.Tests.ToolBar;

public class MonthEndResetTests
{
    [Fact]
    public async Task ConfirmedReset_ReachesTheServer_AndShowsCompleted()
    {
        await using var host = await StartAsync(Rolled);
        var reset = host.Get<IEomRollToolBarViewModelController>().ViewModel.MonthEndReset;
        var prompt = host.Get<IMonthEndResetPromptDialogViewModelController>().ViewModel;
        var progress = host.Get<IMonthEndResetDialogViewModelController>().ViewModel;
        Assert.True(reset.ShowMonthEndResetButton);
        await Until(() => reset.MonthEndResetCommand.CanExecute());
        // Popups are recorded and the reset notification service is initialized before the reset
        // runs, so the popup announcing the reset can be caught.
        var popups = Record(host.Get<IPopupNotificationService>().OnPopupNotification);
        host.Get<IMonthEndResetNotificationService>().Initialize();

        reset.MonthEndResetCommand.Execute();
        // The prompt and the progress dialog open synchronously on each command; only the
        // completed state is awaited.
        Assert.True(prompt.ShowDialog);
        prompt.DialogYesCommand.Execute();

        Assert.True(progress.ShowDialog);
        await Until(() => progress.ShowOkButton);
        // Completed means the progress is hidden, the completed view is shown and the prompt is
        // closed.
        Assert.Equal((false, true, false), (progress.ShowProgress, progress.ShowCompleted, prompt.ShowDialog));
        Assert.Equal(RollStatus.Reset, ServerRollStatus(host));
        await Until(() => !reset.MonthEndResetCommand.CanExecute());
        await Until(() => popups.Any(p => p.MessageLine1 == "Month End Roll Prices Has Been Reset"));
    }

    [Fact]
    public async Task ResetButton_IsHiddenFromUsersWhoAreNotAdmins()
    {
        await using var host = await StartAsync(userName: "trader");

        Assert.False(host.Get<IEomRollToolBarViewModelController>().ViewModel.MonthEndReset.ShowMonthEndResetButton);
    }
}

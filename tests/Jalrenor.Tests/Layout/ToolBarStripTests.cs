/*
 * Checks the toolbar menu's strips in a started layout host. A strip shows when its service or the
 * user's rights say so, and its buttons reach the service behind it. The feedback and info buttons
 * open a mail and the info page.
 */
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.ToolBar;
using Jalrenor.Gui.Dashboard.Layout.Controllers;
using Jalrenor.Gui.Dashboard.ToolBar.Info.Controllers;
using Microsoft.Office.Interop.Outlook;
using static Jalrenor.Tests.Support.Wait;

namespace Jalrenor.Tests.Layout;

public class ToolBarStripTests
{
    [Fact]
    public async Task EditorToolBar_ShowsWhenItsServiceSays_AndItsUpdateAndUndoReachThatService()
    {
        await using var host = await LayoutHost.StartAsync();
        var toolBar = host.Get<IToolBarMenuViewModelController>().ViewModel.PremiumsEditorToolBar;
        var service = host.Get<IPremiumsEditorToolBarService>();
        var pressed = new List<string>();
        // Each press is recorded in order, so the assert below also checks that update came before
        // undo; disposing the subscriptions at the end stops the recording.
        using var update = service.Update.Subscribe(_ => pressed.Add("update"));
        using var undo = service.Undo.Subscribe(_ => pressed.Add("undo"));

        host.Get<IToolBarUpdateService>().ShowPremiumsEditorToolBar(true);
        // The buttons are pressed only after the service has allowed both of them.
        service.SetCanUpdate(true);
        service.SetCanUndo(true);
        toolBar.UpdateCommand.Execute();
        toolBar.UndoCommand.Execute();

        Assert.True(toolBar.ShowToolBar);
        Assert.Equal(["update", "undo"], pressed);
    }

    [Fact]
    public async Task SendFeedback_OpensTheFeedbackMail()
    {
        await using var host = await LayoutHost.StartAsync();
        var toolBars = host.Get<IToolBarMenuViewModelController>().ViewModel;

        MailItem mail;
        // Locked as in the mail service tests, so no other locked count, create and read sequence
        // on the shared list runs in between, and the last item is the one this command made.
        lock (Application.CreatedItems)
        {
            var before = Application.CreatedItems.Count;
            toolBars.SendMailCommand.Execute();
            Assert.Equal(before + 1, Application.CreatedItems.Count);
            mail = Application.CreatedItems[^1];
        }

        // The subject carries the host's environment name in brackets.
        Assert.Contains("[TEST]", mail.Subject);
        Assert.True(mail.Displayed);
    }

    [Fact]
    public async Task Info_OpensTheInfoPage()
    {
        await using var host = await LayoutHost.StartAsync();
        var info = host.Get<IReleaseNotesViewModelController>().ViewModel;

        host.Get<IToolBarMenuViewModelController>().ViewModel.ShowInfoCommand.Execute();

        Assert.True(info.ShowInfo);
        Assert.EndsWith("InfoHome.html", info.DisplayUri.ToString());
    }

    [Theory]
    [InlineData("admin", true)]
    [InlineData("trader", false)]
    public async Task PublisherStopTradingAndMonthEndToolBars_FollowTheUsersRights(string userName, bool shown)
    {
        await using var host = await LayoutHost.StartAsync(userName);
        var toolBars = host.Get<IToolBarMenuViewModelController>().ViewModel;

        // The rights arrive asynchronously, so the first strip is polled; the other three are then
        // checked at once, so they must be set by that time.
        await Until(() => toolBars.StopTradingToolBar.ShowToolBar == shown);
        Assert.Equal(shown, toolBars.SpreadAdjustmentToolBar.ShowToolBar);
        Assert.Equal(shown, toolBars.IndicativePricingToolBar.ShowToolBar);
        Assert.Equal(shown, toolBars.MonthEndRollToolBar.ShowToolBar);
    }
}

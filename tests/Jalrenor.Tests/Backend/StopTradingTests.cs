/*
 * Exercises the stop-trading toolbar against the test server. In the success test, every price
 * curve setting becomes non-tradeable and one popup is shown. In the refusal test, an error dialog
 * appears and the settings are left as they were. Both tests attach a fresh view model and wait
 * until its command is enabled before running it.
 */
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.ToolBar;
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;
using Jalrenor.Tests.Support;
using static Jalrenor.Tests.Support.Wait;

namespace Jalrenor.Tests.Backend;

public class StopTradingTests
{
    [Fact]
    public async Task StopTrading_SetsEveryCurveNonTradeableOnTheServer_AndShowsThePopup()
    {
        await using var host = await DashboardTestHost.StartAsync();
        var popups = Record(host.Get<IPopupNotificationService>().OnPopupNotification);
        var toolBar = Attach(host);
        // The command starts disabled, so the test waits for it to be enabled before executing it.
        await Until(() => toolBar.StopTradingCommand.CanExecute());
        Assert.True(toolBar.ShowToolBar);

        toolBar.StopTradingCommand.Execute();

        await Until(() => popups.Count == 1);
        Assert.Equal(("All Price Curves updated to", "NON-TRADEABLE"), (popups[0].MessageLine1, popups[0].MessageLine2));
        // The count is checked first so that the Assert.All below is not passed by an empty list.
        Assert.Equal(5, host.State.PriceCurveSettings.Count);
        Assert.All(host.State.PriceCurveSettings, setting => Assert.False(setting.IsTradeable));
        // After the request finishes, the button is enabled again.
        Assert.True(toolBar.StopTradingCommand.CanExecute());
    }

    [Fact]
    public async Task RefusedStopTrading_ShowsTheErrorDialog_AndEnablesTheButtonAgain()
    {
        await using var host = await DashboardTestHost.StartAsync();
        var dialogs = Record(host.Get<IErrorMessageDialogService>().OnShowDialog);
        var toolBar = Attach(host);
        await Until(() => toolBar.StopTradingCommand.CanExecute());
        // With the admin removed from the server's users, the server refuses the stop-trading
        // request.
        host.State.Users.RemoveAll(u => u.UserName == DashboardTestHost.AdminUser);

        toolBar.StopTradingCommand.Execute();

        await Until(() => dialogs.Count == 1);
        Assert.Equal("Failed to Set Curves to Non-Tradeable", Assert.Single(dialogs[0].Messages));
        // The refused request leaves every setting tradeable.
        Assert.All(host.State.PriceCurveSettings, setting => Assert.True(setting.IsTradeable));
        Assert.True(toolBar.StopTradingCommand.CanExecute());
    }

    /// <summary>
    /// The toolbar service wires the new view model up; the test keeps the reference to drive its
    /// command.
    /// </summary>
    private static StopTradingToolBarViewModel Attach(DashboardTestHost host)
    {
        var toolBar = new StopTradingToolBarViewModel();
        host.Get<IStopTradingToolBarService>().Attach(toolBar);
        return toolBar;
    }
}

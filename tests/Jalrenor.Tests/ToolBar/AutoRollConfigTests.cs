/*
 * Drives the auto-roll switch and checks the server's EOM/AutoRoll value. A successful write sets
 * it to "Y", leaves the switch on and enabled, raises one popup and disables the roll command. A
 * write refused after DenyAccess raises one error dialog, turns the switch back off and leaves the
 * server at "N".
 */
using System.Reactive.Linq;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.Controllers;
using Jalrenor.Tests.Support;
using static Jalrenor.Tests.ToolBar.ToolBarHost;
using static Jalrenor.Tests.Support.Wait;

namespace Jalrenor.Tests.ToolBar;

public class AutoRollConfigTests
{
    /// <summary>
    /// Reads the value straight from the server's state; Single throws unless exactly one such
    /// entry exists.
    /// </summary>
    private static string ServerAutoRoll(DashboardTestHost host) =>
        host.State.Configuration.Single(c => c.CategoryName == "EOM" && c.ConfigName == "AutoRoll").ConfigValue;

    [Fact]
    public async Task SwitchingAutoRollOn_WritesTheConfiguration_AndDisablesTheRollButton()
    {
        await using var host = await StartAsync(NotRolled);
        var toolBar = host.Get<IEomRollToolBarViewModelController>().ViewModel;
        // Recorded before the switch is touched, so the popup that follows the write is not
        // missed.
        var popups = Record(host.Get<IPopupNotificationService>().OnPopupNotification);
        await UntilRollEnabled(host, toolBar.RollPrices);
        Assert.True(toolBar.AutoRollConfig.AutoRollSwitchEnabled);
        Assert.False(toolBar.AutoRollConfig.AutoRollOn);

        toolBar.AutoRollConfig.AutoRollOn = true;

        await Until(() => ServerAutoRoll(host) == "Y");
        await Until(() => toolBar.AutoRollConfig.AutoRollSwitchEnabled && popups.Count == 1);
        await Until(() => !toolBar.RollPrices.MonthEndRollCommand.CanExecute());
        Assert.True(toolBar.AutoRollConfig.AutoRollOn);
    }

    [Fact]
    public async Task RejectedWrite_FlipsTheSwitchBack_AndShowsTheError()
    {
        await using var host = await StartAsync();
        var autoRoll = host.Get<IAutoRollConfigViewModelController>().ViewModel;
        var errors = Record(host.Get<IErrorMessageDialogService>().OnShowDialog);
        await Until(() => autoRoll.AutoRollSwitchEnabled);
        DenyAccess(host);

        autoRoll.AutoRollOn = true;

        await Until(() => errors.Count == 1);
        Assert.Equal((false, true), (autoRoll.AutoRollOn, autoRoll.AutoRollSwitchEnabled));
        Assert.Equal("N", ServerAutoRoll(host));
    }
}

/*
 * Drives the spread multiplier buttons and checks both directions: the view model's step reaches
 * the server, and server-side changes flow back into the view model.
 */
using Jalrenor.DataContracts.AdminActions;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.ToolBar.SpreadAdjustment.Controllers;
using Jalrenor.Tests.Support;
using static Jalrenor.Tests.ToolBar.ToolBarHost;
using static Jalrenor.Tests.Support.Wait;

namespace Jalrenor.Tests.ToolBar;

public class SpreadAdjustmentTests
{
    /// <summary>
    /// Reads the admin user's multiplier straight from the server state.
    /// </summary>
    private static double ServerMultiplier(DashboardTestHost host) => host.State.FindUser(DashboardTestHost.AdminUser).SpreadMultiplier;

    /// <summary>Another session of the same user changes the multiplier on the server.</summary>
    private static Task SetOnServer(DashboardTestHost host, double multiplier) =>
        host.Get<IAdminApiServiceClient>().Action(new List<SetSpreadMultiplier> { new(host.Get<ICurveControlService>().CurrentUserSnapshot.Id, multiplier) });

    [Fact]
    public async Task Increment_SendsTheNextQuarterStep_AndTheValueFollowsTheServer()
    {
        await using var host = await StartAsync();
        var spread = host.Get<ISpreadAdjustmentViewModelController>().ViewModel;
        var popups = Record(host.Get<IPopupNotificationService>().OnPopupNotification);

        // The view model shows 1.25 right away, before the server replies.
        spread.IncrementSpreadMultiplierCommand.Execute();

        Assert.Equal(1.25m, spread.SpreadMultiplier);
        // One popup and a re-enabled button mean the round trip has finished.
        await Until(() => popups.Count == 1 && spread.IncrementSpreadMultiplierCommand.CanExecute());
        Assert.Equal(1.25, ServerMultiplier(host));

        // The server-side change should reach the view model without any local command.
        await SetOnServer(host, 1.75);
        await Until(() => spread.SpreadMultiplier == 1.75m);
    }

    [Fact]
    public async Task Buttons_StopAtOneAndTwo()
    {
        await using var host = await StartAsync();
        var spread = host.Get<ISpreadAdjustmentViewModelController>().ViewModel;
        // The seeded multiplier sits at the lower bound of 1, so only increment is enabled.
        Assert.Equal((false, true), (spread.DecrementSpreadMultiplierCommand.CanExecute(), spread.IncrementSpreadMultiplierCommand.CanExecute()));

        await SetOnServer(host, 2.0);

        // Decrement becoming enabled signals that 2.0 has arrived, and at 2.0 increment is
        // disabled.
        await Until(() => spread.DecrementSpreadMultiplierCommand.CanExecute());
        Assert.Equal((2.0m, false), (spread.SpreadMultiplier, spread.IncrementSpreadMultiplierCommand.CanExecute()));
    }
}

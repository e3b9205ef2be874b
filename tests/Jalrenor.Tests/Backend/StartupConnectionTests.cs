/*
 * Drives the dashboard's startup connection by hand and checks the startup dialog's view model in
 * three cases: both hubs connect, the server refuses the user, and the server is down and then
 * comes back. Each test starts a host with connect: false, takes the dialog view model, calls
 * InitializeConnections, and waits with Until for the state it expects before asserting. In the
 * first case the dialog stays hidden. In the second it shows a fatal panel with no retry. In the
 * third it shows a failure with a retry that connects once the server is restarted.
 */
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Common.Services.Connection;
using Jalrenor.Gui.Common.Services.Connection.Publication;
using Jalrenor.Gui.Dashboard.Common.Controllers;
using Jalrenor.Gui.Dashboard.Common.Services.Connection;
using Jalrenor.Tests.Support;
using static Jalrenor.Tests.Support.Wait;

namespace Jalrenor.Tests.Backend;

public class StartupConnectionTests
{
    [Fact]
    public async Task BothHubsConnect_AndTheStartupDialogGoesFromConnectingToConnected()
    {
        await using var host = await DashboardTestHost.StartAsync(connect: false);
        // Recording starts before InitializeConnections so the earliest states are kept; the test
        // expects NotSet and then Connecting as the first two.
        var states = Record(host.Get<IConnectionStartupMonitor>().ConnectState);
        var dialog = host.Get<IConnectionStartupStateController>().ViewModel;

        host.Get<IInitializeConnectionsService>().InitializeConnections();

        // The wait only needs Connected somewhere in the list; the order of the first two entries
        // is checked afterwards.
        await Until(() => states.Contains(SystemStartupConnectState.Connected));
        Assert.Equal([SystemStartupConnectState.NotSet, SystemStartupConnectState.Connecting], states.Take(2));
        // After a successful start, the dialog is not shown and its initializing panel is off.
        Assert.Equal((false, false), (dialog.ShowDialog, dialog.ShowInitializingConnections));
        Assert.True(host.Get<IAdminApiConnectionService>().IsConnected && host.Get<ICurvePublisherConnectionService>().IsConnected);
    }

    [Theory]
    [InlineData("stranger", true)]  // unknown user: 401, access denied
    [InlineData("nogroups", false)] // no curve groups: 403, not authorised
    public async Task RefusedUser_GetsTheFatalPanel_WithAccessRequestAndNoRetry(string userName, bool unknownUser)
    {
        await using var host = await DashboardTestHost.StartAsync(userName: userName, connect: false);
        var dialog = host.Get<IConnectionStartupStateController>().ViewModel;

        host.Get<IInitializeConnectionsService>().InitializeConnections();

        await Until(() => dialog.ShowDialog);
        // For "stranger" the expected pair is (true, false); for "nogroups" it is (false, true),
        // so exactly one failure panel is on.
        Assert.Equal((unknownUser, !unknownUser), (dialog.ShowAuthenticationFailed, dialog.ShowAuthorizationFailed));
        // A refused user gets no retry, unlike the no-server case below.
        Assert.Equal((false, false, false), (dialog.ShowInitializingConnections, dialog.ShowInitialConnectionFailed, dialog.RetryConnectionCommand.CanExecute()));
        Assert.True(dialog.RequestUserAccessCommand.CanExecute());
    }

    [Fact]
    public async Task NoServer_ShowsConnectionFailed_AndRetryConnectsOnceItIsBack()
    {
        await using var host = await DashboardTestHost.StartAsync(connect: false);
        // The server is stopped before InitializeConnections, so both hubs fail on their first
        // attempt.
        await host.StopServerAsync();
        var dialog = host.Get<IConnectionStartupStateController>().ViewModel;
        // Both hub connections are collected so the wait can require each of them to report
        // HasStartupFailed.
        IHubConnectionService[] hubs = [host.Get<IAdminApiHubConnection>().Connection, host.Get<ICurvePublisherHubSubscriber>().Connection];

        host.Get<IInitializeConnectionsService>().InitializeConnections();

        // The dialog is shown last, after the failure and the retry are switched on.
        await Until(() => hubs.All(hub => hub.HasStartupFailed) && dialog.ShowInitialConnectionFailed && dialog.ShowDialog);
        Assert.True(dialog.ShowDialog && dialog.RetryConnectionCommand.CanExecute());

        // The server is back before the retry runs, so the retried connection can succeed.
        host.RestartServer();
        dialog.RetryConnectionCommand.Execute();

        // Right after Execute, the retry is switched off while it is in progress.
        Assert.False(dialog.RetryConnectionCommand.CanExecute());
        await Until(() => !dialog.ShowDialog);
        Assert.False(dialog.ShowInitialConnectionFailed);
        // The current user resolves to the admin, showing that the retried connection reached the
        // server.
        Assert.Equal(DashboardTestHost.AdminUser, (await First(host.Get<ICurveControlService>().CurrentUser)).UserName);
    }
}

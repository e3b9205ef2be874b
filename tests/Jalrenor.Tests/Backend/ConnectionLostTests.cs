/*
 * Stops and restarts the in-process server to drive the dashboard's connection-state handling. The
 * first test lets the automatic reconnect succeed; the others let it run out so the manual Restart
 * command takes over. Each test records the run states pushed by the connection services and polls
 * with Until. The assertions read both the recorded states and the connection dialog's view model.
 */
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Common.Services.Connection;
using Jalrenor.Gui.Common.Services.Connection.Publication;
using Jalrenor.Gui.Dashboard.Common.Controllers;
using Jalrenor.Gui.Dashboard.Common.Services.Connection;
using Jalrenor.Tests.Support;
using static Jalrenor.Tests.Support.Wait;

namespace Jalrenor.Tests.Backend;

public class ConnectionLostTests
{
    /// <summary>
    /// The automatic reconnect's delays when it is to run out: two retries two seconds apart, as the program's first
    /// delays are. SignalR raises Reconnecting and Closed each on the thread pool, so with no time between them Closed
    /// (ConnectionLost) could be handled before Reconnecting.
    /// </summary>
    private static List<int> RetriesRunningOut => [0, 2];

    [Fact]
    public async Task ServerDrop_ShowsReconnecting_ThenConnectedAgain_AndSubscriptionsAreRenewed()
    {
        // RetriesUntilRestarted replaces RetriesRunningOut here, so the automatic reconnect must
        // still be retrying when RestartServer runs; the test expects Reconnected without any
        // manual restart.
        await using var host = await DashboardTestHost.StartAsync(reconnectDelaysSeconds: DashboardTestHost.RetriesUntilRestarted);
        var dialog = host.Get<IConnectionRunStateController>().ViewModel;
        var states = Record(host.Get<IConnectionRunStateMonitor>().RunState);
        var curves = host.Get<ICurveControlService>();
        // The first currency push is awaited before the drop. A count of two or more afterwards
        // then proves the subscription was sent again after reconnecting.
        var currencyPushes = Record(curves.CurrencyCodes);
        curves.SubscribeCurrencyCodes();
        await Until(() => currencyPushes.Count == 1);

        await host.StopServerAsync();
        await Until(() => states.Contains(SystemRunConnectState.Reconnecting));
        // While the automatic reconnect is running, the retry panel shows, but not in manual mode.
        Assert.True(dialog.ShowDialog && dialog.ConnectionsRetry.ShowConnectionsRetry);
        Assert.False(dialog.ConnectionsRetry.IsManualReconnect);

        host.RestartServer();

        // The second lambda builds the failure message: the recorded states and the number of
        // pushes.
        await Until(() => states[^1] == SystemRunConnectState.Connected && currencyPushes.Count >= 2, () => string.Join(",", states) + " " + currencyPushes.Count);
        Assert.Contains(SystemRunConnectState.Reconnected, states);
        Assert.False(dialog.ShowDialog);
    }

    [Fact]
    public async Task RetriesRunOut_RestartFailsWhileTheServerIsDown_ThenConnectsOnceItIsBack()
    {
        // With only the two short retries, Closed follows quickly and both hubs end in
        // ConnectionLost.
        await using var host = await DashboardTestHost.StartAsync(reconnectDelaysSeconds: RetriesRunningOut);
        var (dialog, admin, curve) = Watch(host);
        var retry = dialog.ConnectionsRetry;

        await host.StopServerAsync();
        await Until(() => BothLost(admin, curve) && retry.RestartConnectionsCommand.CanExecute());
        Assert.True(dialog.ShowDialog && retry.IsManualReconnect);

        // The server is still down, so this one restart attempt fails and leaves both hubs lost,
        // with the command enabled again.
        await Restart(retry, curve, 1);
        Assert.True(BothLost(admin, curve) && retry.RestartConnectionsCommand.CanExecute());

        // The server must be back before the click, or this restart would also fail.
        host.RestartServer();
        retry.RestartConnectionsCommand.Execute();

        await Until(() => !dialog.ShowDialog);
        Assert.Equal((HubConnectionRunState.Connected, HubConnectionRunState.Connected), (admin[^1], curve[^1]));
        Assert.False(retry.IsManualReconnect);
    }

    [Fact]
    public async Task RestartsRunOut_ShowTheExitOffer()
    {
        await using var host = await DashboardTestHost.StartAsync(reconnectDelaysSeconds: RetriesRunningOut);
        var (dialog, admin, curve) = Watch(host);

        await host.StopServerAsync();
        // The second lambda reports both hubs' recorded states if the wait times out.
        await Until(() => BothLost(admin, curve) && dialog.ConnectionsRetry.RestartConnectionsCommand.CanExecute(), () => string.Join(",", admin) + " / " + string.Join(",", curve));
        // Three manual restarts while the server is down; after the third, the admin hub is
        // expected to reach OutOfRetries and the exceeded panel to replace the retry panel.
        for (var restart = 1; restart <= 3; restart++)
        {
            await Restart(dialog.ConnectionsRetry, curve, restart);
        }

        Assert.Equal(HubConnectionRunState.OutOfRetries, admin[^1]);
        Assert.True(dialog.ShowDialog && dialog.ConnectionsExceeded.ShowConnectionsExceeded);
        Assert.False(dialog.ConnectionsRetry.ShowConnectionsRetry);
    }

    /// <summary>
    /// Returns, in this order: the dialog view model, then the admin hub's recorded states, then
    /// the curve publisher's recorded states.
    /// </summary>
    private static (Gui.Dashboard.Common.ViewModels.ConnectionRunStateViewModel, List<HubConnectionRunState>, List<HubConnectionRunState>) Watch(DashboardTestHost host) =>
        (host.Get<IConnectionRunStateController>().ViewModel,
         Record(host.Get<IAdminApiConnectionService>().RunState),
         Record(host.Get<ICurvePublisherConnectionService>().RunState));

    /// <summary>
    /// Looks only at the latest recorded state of each hub, not at earlier ones.
    /// </summary>
    private static bool BothLost(List<HubConnectionRunState> admin, List<HubConnectionRunState> curve) =>
        admin[^1] == HubConnectionRunState.ConnectionLost && curve[^1] == HubConnectionRunState.ConnectionLost;

    /// <summary>Clicks Restart and waits until the curve publisher (restarted last) has tried its restart number <paramref name="restart"/>.</summary>
    private static async Task Restart(Gui.Dashboard.Common.ViewModels.ConnectionsRetryViewModel retry, List<HubConnectionRunState> curve, int restart)
    {
        retry.RestartConnectionsCommand.Execute();
        // For restart 2, this waits until the curve list holds two Connecting entries and its last
        // entry is some other state, meaning the second attempt has finished.
        await Until(() => curve.Count(s => s == HubConnectionRunState.Connecting) == restart && curve[^1] != HubConnectionRunState.Connecting);
    }
}

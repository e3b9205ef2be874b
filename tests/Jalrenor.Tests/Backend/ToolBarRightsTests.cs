/*
 * Attaches the publisher, month-end roll and stop-trading toolbars and checks that all three are
 * shown for the admin. The test then takes rights away on the server and pushes the current user,
 * and waits until all three toolbars hide. The user record is replaced under the state lock with a
 * clone, then the broadcaster is told to push that user.
 */
using Jalrenor.DataContracts;
using Jalrenor.Gui.Dashboard.Common.Services.ToolBar;
using Jalrenor.Gui.Dashboard.Common.ViewModels.ToolBar;
using Jalrenor.Tests.Support;
using JalrenorServer;
using Microsoft.Extensions.DependencyInjection;
using static Jalrenor.Tests.Support.Wait;

namespace Jalrenor.Tests.Backend;

public class ToolBarRightsTests
{
    [Fact]
    public async Task PublisherMonthEndAndStopTradingToolbars_FollowTheUsersRights()
    {
        await using var host = await DashboardTestHost.StartAsync();
        var (publishers, monthEnd, stopTrading) = (new PublishersToolBarViewModel(), new MonthEndRollToolBarViewModel(), new StopTradingToolBarViewModel());
        host.Get<IPublishersToolBarService>().Attach(publishers);
        host.Get<IMonthEndRollToolBarService>().Attach(monthEnd);
        host.Get<IStopTradingToolBarService>().Attach(stopTrading);
        Assert.Equal((true, true, true), (publishers.ShowToolBar, monthEnd.ShowToolBar, stopTrading.ShowToolBar));

        // The server takes the rights away: no publisher, no month-end roll, one curve group read-only.
        var admin = host.State.FindUser(DashboardTestHost.AdminUser);
        // The lock is on the same Sync object that ChangeOnServer takes, because the server reads
        // this state from other threads.
        lock (host.State.Sync)
        {
            // The record is swapped at its own index. It loses publisher and month-end rights, and
            // only the first curve group permission loses CanUpdate.
            host.State.Users[host.State.Users.IndexOf(admin)] = AdminWrites.Clone(admin, new
            {
                IsPublisher = false,
                IsEomRoll = false,
                CurveGroupPermissions = admin.CurveGroupPermissions.Select((p, i) => i == 0 ? AdminWrites.Clone(p, new { CanUpdate = false }) : p).ToList()
            });
        }
        // Without this push the client would not learn of the changed rights.
        await host.Server.App.Services.GetRequiredService<Broadcaster>().CurrentUser(admin.Id);

        // The stop-trading toolbar is expected to hide as well, though for it only the first
        // group's CanUpdate changed.
        await Until(() => !publishers.ShowToolBar && !monthEnd.ShowToolBar && !stopTrading.ShowToolBar);
    }
}

using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.AdminActions;
using Jalrenor.DataContracts.Configuration;
using Jalrenor.DataContracts.Curve;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services.AdminActions;
using Jalrenor.Gui.Dashboard.Common.Services.AdminUpdate;
using Jalrenor.Tests.Support;
using JalrenorServer;
using static Jalrenor.Tests.Support.Wait;

namespace Jalrenor.Tests.Backend;

public class AdminWritesTests
{
    [Fact]
    public async Task UpdateAddChatTenorsAndAction_ChangeTheServer_AndComeBack()
    {
        await using var host = await DashboardTestHost.StartAsync();
        var curves = host.Get<ICurveControlService>();
        var me = curves.CurrentUserSnapshot;
        // Only its Id, category and name are reused; the value is replaced with "Y".
        var autoRoll = host.State.Configuration[0];

        await host.Get<IDynamicConfigurationUpdateService>().Update(new DynamicConfiguration(autoRoll.Id, autoRoll.CategoryName, autoRoll.ConfigName, "Y"), Scheduler.Default);
        // Id 0 goes in, and the check below expects the server to have stored the premium under a
        // non-zero Id.
        await host.Get<IPublisherTenorPremiumUpdateService>().Add(new PublisherTenorPremium(0, 2, me.Id, []), Scheduler.Default);
        await host.Get<IUserChatTenorsAdminUpdateService>().UpdateUserChatTenors(
            ServerState.CopyUser(me, me.UserName, me.SpreadMultiplier, [new UserChatTenorSelection(me.Id, 1, "202703")]), Scheduler.Default);
        // Only the action service returns a completion to inspect; the three writes above are only
        // awaited.
        var completed = await host.Get<ISetSpreadMultiplierActionService>().Update(new SetSpreadMultiplier(me.Id, 1.25), Scheduler.Default);

        Assert.False(completed.CompletedWithWarnings);
        Assert.Equal("Y", host.State.Configuration[0].ConfigValue);
        var added = Assert.Single(host.State.PublisherTenorPremiums, p => p.PriceCurveId == 2);
        Assert.NotEqual(0, added.Id);
        // host.State shows the change at once, but the client streams can lag, so each one is
        // awaited until a matching push arrives.
        await First(curves.ConfigurationOnUpdate, list => list[0].ConfigValue == "Y");
        await First(curves.PublisherTenorPremiums, list => list.Exists(p => p.Id == added.Id));
        var user = await First(curves.CurrentUser, u => u.SpreadMultiplier == 1.25);
        Assert.Equal("202703", Assert.Single(user.ChatTenorSelections).Tenor);
    }

    [Fact]
    public async Task AcceptedActionWithAWarning_CompletesWithThatWarning()
    {
        await using var host = await DashboardTestHost.StartAsync();

        // The write for user 1 with 2.5 is accepted, but the completion must carry a warning that
        // includes "set to 2".
        var completed = await host.Get<ISetSpreadMultiplierActionService>().Update(new SetSpreadMultiplier(1, 2.5), Scheduler.Default);

        Assert.True(completed.CompletedWithWarnings);
        Assert.Contains("set to 2", completed.WarningMessage);
    }

    [Fact]
    public async Task RefusedWrites_ErrorWithTheServersReason()
    {
        await using var host = await DashboardTestHost.StartAsync();

        // User 99 is not in the seed, so the observable errors; ToTask lets Assert.ThrowsAsync
        // await it.
        var refused = await Assert.ThrowsAsync<Exception>(() => host.Get<ISetSpreadMultiplierActionService>().Update(new SetSpreadMultiplier(99, 1.5), Scheduler.Default).ToTask());
        // Once the admin user is gone from the server's users, the next write is expected to fail
        // as "Access denied".
        host.State.Users.RemoveAll(u => u.UserName == DashboardTestHost.AdminUser);
        var denied = await Assert.ThrowsAsync<Exception>(() => host.Get<IFxCurvePipsBufferUpdateService>().Update(host.State.FxCurvePipsBuffers[0], Scheduler.Default).ToTask());

        Assert.Equal("User 99 does not exist", refused.Message);
        Assert.Equal("Access denied", denied.Message);
        // The server's message must be thrown directly, not wrapped in another exception.
        Assert.Null(denied.InnerException);
    }
}

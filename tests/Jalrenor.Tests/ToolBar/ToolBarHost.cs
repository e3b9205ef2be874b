using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Configuration;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Gui.Dashboard.ToolBar;
using Jalrenor.Gui.Dashboard.ToolBar.MonthEnd.ViewModels;
using Jalrenor.ServiceContracts.MonthEndRoll;
using Jalrenor.Tests.Backend;
using Jalrenor.Tests.Support;
using JalrenorServer;
using ServiceCollection.Extensions.Modules;
using static Jalrenor.Tests.Support.Wait;

namespace Jalrenor.Tests.ToolBar;

/// <summary>The test host with ToolBarModule registered; the server state can be set before the hubs connect.</summary>
internal static class ToolBarHost
{
    /// <summary>The roll month the program works on (that of its current business date).</summary>
    public static readonly DateOnly RollMonth = new MonthEndRollValidationService().GetCurrentRollMonth(new CurrentBusinessDateProvider(DashboardTestHost.Clock).CurrentDate);

    public static async Task<DashboardTestHost> StartAsync(Action<ServerState>? before = null, string userName = DashboardTestHost.AdminUser)
    {
        var host = await DashboardTestHost.StartAsync(s => s.RegisterModule<ToolBarModule>(), userName, connect: false);
        before?.Invoke(host.State);
        await host.ConnectAsync();
        return host;
    }

    /// <summary>The current roll month is not rolled yet, the roll window is open and the manual curves pass the roll's checks.</summary>
    public static void NotRolled(ServerState state)
    {
        state.MonthEndRollStatus.RemoveAll(s => s.RollMonth == RollMonth);
        ServerEdits.FirstOverrideOnly(state);
        var window = state.Configuration.FindIndex(c => c.ConfigName == nameof(ConfigurationName.RollWindow));
        state.Configuration[window] = new DynamicConfiguration(state.Configuration[window].Id, nameof(PermissionCategory.CurveAdministration), nameof(ConfigurationName.RollWindow), "31");
    }

    /// <summary>The current roll month has been rolled.</summary>
    public static void Rolled(ServerState state) =>
        state.MonthEndRollStatus.Add(new MonthEndRollStatus(RollMonth, RollStatus.Complete, DateTime.Now));

    public static RollStatus? ServerRollStatus(DashboardTestHost host) =>
        host.State.MonthEndRollStatus.SingleOrDefault(s => s.RollMonth == RollMonth)?.RollStatus;

    /// <summary>Writes to the server fail with access denied from now on.</summary>
    public static void DenyAccess(DashboardTestHost host) => host.State.Users.RemoveAll(u => u.UserName == DashboardTestHost.AdminUser);

    /// <summary>The roll status has been worked out from the server's data and the roll button is enabled.</summary>
    public static Task UntilRollEnabled(DashboardTestHost host, RollPricesViewModel rollPrices) =>
        Until(() => host.Get<IRollPricesStatusProvider>().GetLatestMonthEndRollStatus() != null && rollPrices.MonthEndRollCommand.CanExecute());
}

/*
 * Checks how the roll-prices status provider follows server-side changes. The server changes are,
 * in turn: the RollWindow configuration, the manual curve definitions, and a completed month-end
 * roll. After each change the test waits for the status it expects.
 */
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.Configuration;
using Jalrenor.DataContracts.DerivedCurves;
using Jalrenor.Gui.Common.Services;
using Jalrenor.Gui.Dashboard.Common;
using Jalrenor.Gui.Dashboard.Common.Services;
using Jalrenor.Tests.Support;
using JalrenorServer;
using static Jalrenor.Tests.Support.Wait;
using static Jalrenor.Tests.Backend.ServerEdits;

namespace Jalrenor.Tests.Backend;

public class MonthEndRollStatusTests
{
    [Fact]
    public async Task RollStatus_FollowsTheRollWindow_TheManualCurves_AndTheRoll()
    {
        await using var host = await DashboardTestHost.StartAsync();
        var provider = host.Get<IRollPricesStatusProvider>();
        var status = Record(provider.RollPricesStatus);
        // Done once before any window change, so the statuses below are reached from this
        // manual-curve state.
        await ChangeOnServer(host, nameof(ServerState.ManualCurveDefinitions), FirstOverrideOnly);

        // A window of "31" gives NotRolled and "0" gives WindowClosed; the window is reopened
        // before the validation step.
        await SetRollWindow(host, "31");
        await Until(() => status[^1] == MonthEndRollPricesStatus.NotRolled);
        await SetRollWindow(host, "0");
        await Until(() => status[^1] == MonthEndRollPricesStatus.WindowClosed);
        await SetRollWindow(host, "31");

        // With the manual curves emptied, validation fails, and the error names only "Brent
        // Manual".
        await EmptyManualCurvesOnServer(host);
        await Until(() => status[^1] == MonthEndRollPricesStatus.ValidationFailed);
        Assert.Equal(["Brent Manual"], provider.GetCurveLengthValidationErrors());

        // Sending the roll through the admin client should move the status to Completed and the
        // latest roll status to Complete.
        Assert.True((await host.Get<IAdminApiServiceClient>().UpdateMonthEndRoll(new MonthEndRoll(1, true, false))).IsSuccess);
        await Until(() => status[^1] == MonthEndRollPricesStatus.Completed);
        Assert.Equal(RollStatus.Complete, provider.GetLatestMonthEndRollStatus().RollStatus);
    }

    /// <summary>
    /// The window is stored as a string of days, in the existing RollWindow entry.
    /// </summary>
    private static Task SetRollWindow(DashboardTestHost host, string days) =>
        ChangeOnServer(host, nameof(ServerState.Configuration), state =>
        {
            // FindIndex gives -1 if there is no RollWindow entry, and the indexer below would then
            // throw.
            var index = state.Configuration.FindIndex(c => c.ConfigName == nameof(ConfigurationName.RollWindow));
            // The entry keeps its Id but is rebuilt with the CurveAdministration category and the
            // new value.
            state.Configuration[index] = new DynamicConfiguration(state.Configuration[index].Id, nameof(PermissionCategory.CurveAdministration), nameof(ConfigurationName.RollWindow), days);
        });
}

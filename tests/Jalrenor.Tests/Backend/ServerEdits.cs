using Jalrenor.DataContracts;
using Jalrenor.DataContracts.DerivedCurves;
using JalrenorServer;
using Jalrenor.Tests.Support;
using Microsoft.Extensions.DependencyInjection;

namespace Jalrenor.Tests.Backend;

/// <summary>Changes to the server's state made as another system would make them.</summary>
internal static class ServerEdits
{
    /// <summary>Takes every override off the manual curves and makes them plain manual curves (no flat price at the roll).</summary>
    public static Task EmptyManualCurvesOnServer(DashboardTestHost host) =>
        ChangeOnServer(host, nameof(ServerState.ManualCurveDefinitions), state => state.ManualCurveDefinitions = state.ManualCurveDefinitions
            .Select(m => AdminWrites.Clone(m, new { Overrides = new List<CurvePoint<MonthlyTenor>>(), EomRollAction = (EomRollAction?)null })).ToList());

    /// <summary>Leaves each manual curve its first override only, so the flat-price curve passes the roll's check (not more than 1 override).</summary>
    public static void FirstOverrideOnly(ServerState state) => state.ManualCurveDefinitions = state.ManualCurveDefinitions
        .Select(m => AdminWrites.Clone(m, new { Overrides = m.Overrides.Take(1).ToList() })).ToList();

    /// <summary>Changes the server's state as another system would, then pushes the topic.</summary>
    public static Task ChangeOnServer(DashboardTestHost host, string topic, Action<ServerState> change)
    {
        lock (host.State.Sync) change(host.State);
        return host.Server.App.Services.GetRequiredService<Broadcaster>().Topics(topic);
    }
}

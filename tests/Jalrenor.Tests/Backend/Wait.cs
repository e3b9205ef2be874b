using System.Reactive.Linq;
using Jalrenor.DataContracts;
using Jalrenor.DataContracts.DerivedCurves;
using System.Reactive.Threading.Tasks;
using JalrenorServer;
using Jalrenor.Tests.Support;
using Microsoft.Extensions.DependencyInjection;

namespace Jalrenor.Tests.Backend;

internal static class Wait
{
    public static readonly TimeSpan Timeout = TimeSpan.FromSeconds(15);

    public static async Task Until(Func<bool> condition, Func<string>? state = null)
    {
        var end = DateTime.UtcNow + Timeout;
        while (!condition())
        {
            if (DateTime.UtcNow >= end)
            {
                Assert.Fail("timed out " + state?.Invoke());
            }
            await Task.Delay(20);
        }
    }

    public static Task<T> First<T>(IObservable<T> stream, Func<T, bool>? match = null) =>
        stream.FirstAsync(match ?? (_ => true)).Timeout(Timeout).ToTask();

    /// <summary>Every value the stream gives from now on (its replayed latest first).</summary>
    public static List<T> Record<T>(IObservable<T> stream)
    {
        var values = new List<T>();
        stream.Subscribe(value => { lock (values) values.Add(value); });
        return values;
    }

    /// <summary>Takes every override off the manual curves and makes them plain manual curves (no flat price at the roll).</summary>
    public static Task EmptyManualCurvesOnServer(DashboardTestHost host) =>
        ChangeOnServer(host, nameof(ServerState.ManualCurveDefinitions), state => state.ManualCurveDefinitions = state.ManualCurveDefinitions
            .Select(m => AdminWrites.Clone(m, new { Overrides = new List<CurvePoint<MonthlyTenor>>(), EomRollAction = (EomRollAction?)null })).ToList());

    /// <summary>Changes the server's state as another system would, then pushes the topic.</summary>
    public static Task ChangeOnServer(DashboardTestHost host, string topic, Action<ServerState> change)
    {
        lock (host.State.Sync) change(host.State);
        return host.Server.App.Services.GetRequiredService<Broadcaster>().Topics(topic);
    }
}

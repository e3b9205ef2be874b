using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;

namespace Jalrenor.Tests.Support;

internal static class Wait
{
    public static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);

    /// <summary>Polls until the condition holds; fails after <paramref name="timeout"/> (default <see cref="Timeout"/>), with <paramref name="state"/> in the message.</summary>
    public static async Task Until(Func<bool> condition, Func<string>? state = null, TimeSpan? timeout = null)
    {
        var end = DateTime.UtcNow + (timeout ?? Timeout);
        while (!condition())
        {
            if (DateTime.UtcNow >= end)
            {
                Assert.Fail("timed out " + state?.Invoke());
            }
            await Task.Delay(20);
        }
    }

    /// <summary>
    /// Polls until the dispatcher has had no work for half a second, so the pushes that came in have been handled: a
    /// test then acts between them, as the user does on the UI thread, not while a push is being applied.
    /// </summary>
    public static Task Quiet() => Until(() => ImmediateSchedulerProvider.IdleFor(TimeSpan.FromMilliseconds(500)), () => "while the dispatcher stayed busy");

    public static Task<T> First<T>(IObservable<T> stream, Func<T, bool>? match = null) =>
        stream.FirstAsync(match ?? (_ => true)).Timeout(Timeout).ToTask();

    /// <summary>Every value the stream gives from now on (its replayed latest first).</summary>
    public static List<T> Record<T>(IObservable<T> stream)
    {
        var values = new List<T>();
        stream.Subscribe(value => { lock (values) values.Add(value); });
        return values;
    }
}

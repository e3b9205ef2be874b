using System.Reactive.Concurrency;
using Jalrenor.Gui.Common.Services;

namespace Jalrenor.Tests.Support;

/// <summary>
/// Runs dispatcher and pool work at once on the calling thread; work due later (throttles, samples, timeouts) runs
/// on the default scheduler when it falls due. It counts the work running, so a test can wait for it to settle.
/// </summary>
public class ImmediateSchedulerProvider : ISchedulerProvider
{
    private static readonly IScheduler Immediate = new ImmediateThenTimedScheduler();

    private static int _running;
    private static long _lastEndedTicks;

    /// <summary>
    /// True when no dispatcher or pool work has run for <paramref name="period"/>: in the program, the time the UI
    /// thread is free between the pushes it handles.
    /// </summary>
    public static bool IdleFor(TimeSpan period) =>
        Volatile.Read(ref _running) == 0 && DateTime.UtcNow.Ticks - Interlocked.Read(ref _lastEndedTicks) >= period.Ticks;

    private static IDisposable Run<TState>(IScheduler scheduler, TState state, Func<IScheduler, TState, IDisposable> action)
    {
        Interlocked.Increment(ref _running);
        try
        {
            return action(scheduler, state);
        }
        finally
        {
            Interlocked.Exchange(ref _lastEndedTicks, DateTime.UtcNow.Ticks);
            Interlocked.Decrement(ref _running);
        }
    }

    public IScheduler Dispatcher => Immediate;
    public IScheduler TaskPool => Immediate;

    /// <summary>Periodic work (Observable.Interval) runs on the default scheduler's timer.</summary>
    private sealed class ImmediateThenTimedScheduler : IScheduler, ISchedulerPeriodic, IServiceProvider
    {
        public IDisposable SchedulePeriodic<TState>(TState state, TimeSpan period, Func<TState, TState> action) =>
            Scheduler.Default.SchedulePeriodic(state, period, action);

        public object? GetService(Type serviceType) => serviceType == typeof(ISchedulerPeriodic) ? this : null;

        public DateTimeOffset Now => Scheduler.Default.Now;

        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action)
        {
            return Run(this, state, action);
        }

        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            return dueTime <= TimeSpan.Zero
                ? Run(this, state, action)
                : Scheduler.Default.Schedule(state, dueTime, (_, s) => Run(this, s, action));
        }

        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            return Schedule(state, dueTime - Now, action);
        }
    }
}

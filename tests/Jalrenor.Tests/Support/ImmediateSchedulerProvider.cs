using System.Reactive.Concurrency;
using Jalrenor.Gui.Common.Services;

namespace Jalrenor.Tests.Support;

/// <summary>
/// Runs dispatcher and pool work at once on the calling thread; work due later (throttles, samples, timeouts) runs
/// on the default scheduler when it falls due.
/// </summary>
public class ImmediateSchedulerProvider : ISchedulerProvider
{
    private static readonly IScheduler Immediate = new ImmediateThenTimedScheduler();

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
            return action(this, state);
        }

        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            return dueTime <= TimeSpan.Zero
                ? action(this, state)
                : Scheduler.Default.Schedule(state, dueTime, (_, s) => action(this, s));
        }

        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            return Schedule(state, dueTime - Now, action);
        }
    }
}

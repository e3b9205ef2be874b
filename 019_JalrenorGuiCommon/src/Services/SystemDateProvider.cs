using System.Reactive.Concurrency;
using System.Reactive.Linq;

namespace Jalrenor.Gui.Common.Services;

/// <summary>
/// Gives each subscriber today's date at once, then checks the clock once a minute on the task
/// pool, so a change of date shows within a minute.
/// </summary>
public class SystemDateProvider(TimeProvider clock) : ISystemDateProvider
{
    public IObservable<DateTime?> SystemDate { get; } =
        Observable.Defer(() => Observable.Interval(TimeSpan.FromMinutes(1), TaskPoolScheduler.Default)
                                         .Select(_ => (DateTime?)clock.GetLocalNow().Date)
                                         .StartWith(clock.GetLocalNow().Date))
                  .DistinctUntilChanged();
}

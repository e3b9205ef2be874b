using System.Reactive.Concurrency;

namespace Jalrenor.Gui.Common.Services;

public interface ISchedulerProvider
{
    /// <summary>
    /// Runs work on the UI thread.
    /// </summary>
    IScheduler Dispatcher { get; }

    /// <summary>
    /// Runs work off the UI thread.
    /// </summary>
    IScheduler TaskPool { get; }
}

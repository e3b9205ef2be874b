using System.Reactive.Concurrency;
using System.Windows;
using System.Windows.Threading;

namespace Jalrenor.Gui.Common.Services;

/// <summary>
/// The dispatcher scheduler is made on first use, from the application's dispatcher, so that
/// resolving the provider touches no WPF type. System.Reactive 7 keeps its DispatcherScheduler in
/// a separate WPF package, so work is posted through the dispatcher's synchronization context.
/// </summary>
public class SchedulerProvider : ISchedulerProvider
{
    private readonly Lazy<IScheduler> _dispatcher = new(CreateDispatcherScheduler);

    public IScheduler Dispatcher => _dispatcher.Value;

    public IScheduler TaskPool => TaskPoolScheduler.Default;

    private static IScheduler CreateDispatcherScheduler()
    {
        var dispatcher = Application.Current?.Dispatcher ?? System.Windows.Threading.Dispatcher.CurrentDispatcher;
        return new SynchronizationContextScheduler(new DispatcherSynchronizationContext(dispatcher));
    }
}

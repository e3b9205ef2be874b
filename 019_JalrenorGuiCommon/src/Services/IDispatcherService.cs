using System.Windows.Threading;

namespace Jalrenor.Gui.Common.Services;

public interface IDispatcherService
{
    /// <summary>
    /// Queues the action on the dispatcher at the given priority and returns at once.
    /// </summary>
    void BeginInvoke(Dispatcher dispatcher, Action action, DispatcherPriority priority);
}

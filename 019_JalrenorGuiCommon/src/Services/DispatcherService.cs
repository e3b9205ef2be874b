/*
 * Forwards an action to the given WPF dispatcher's asynchronous BeginInvoke at the given priority.
 */
using System.Windows.Threading;

namespace Jalrenor.Gui.Common.Services;

public class DispatcherService : IDispatcherService
{
    public void BeginInvoke(Dispatcher dispatcher, Action action, DispatcherPriority priority)
    {
        dispatcher.BeginInvoke(action, priority);
    }
}

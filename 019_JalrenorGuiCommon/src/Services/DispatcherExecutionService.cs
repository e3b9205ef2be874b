using System.Reactive.Concurrency;
using System.Reactive.Disposables;

namespace Jalrenor.Gui.Common.Services;

/// <summary>
/// Collects actions from any thread and runs them in batches on the dispatcher scheduler, one
/// batch pending at a time. It starts stopped: a grid calls Start once it is built, and Stop
/// before it is torn down, which discards work meant for the old cells.
/// </summary>
public class DispatcherExecutionService : IDispatcherExecutionService
{
    private readonly ISchedulerProvider _schedulerProvider;
    private readonly object _synch = new();
    private readonly SerialDisposable _pending = new();
    private List<Action> _actions = [];
    private bool _started;
    private bool _drainScheduled;
    private bool _disposed;

    public DispatcherExecutionService(ISchedulerProvider schedulerProvider)
    {
        _schedulerProvider = schedulerProvider;
    }

    public void Schedule(Action action)
    {
        lock (_synch)
        {
            if (_disposed)
                return;

            _actions.Add(action);
        }
        ScheduleDrain();
    }

    public void Start()
    {
        lock (_synch)
        {
            _started = true;
        }
        ScheduleDrain();
    }

    public void Stop()
    {
        lock (_synch)
        {
            _started = false;
            _actions = [];
        }
    }

    /// <summary>
    /// The scheduler is called outside the lock, so an immediate scheduler can drain at once.
    /// </summary>
    private void ScheduleDrain()
    {
        lock (_synch)
        {
            if (!_started || _drainScheduled || _actions.Count == 0)
                return;

            _drainScheduled = true;
        }
        _pending.Disposable = _schedulerProvider.Dispatcher.Schedule(Drain);
    }

    private void Drain()
    {
        List<Action> batch;
        lock (_synch)
        {
            _drainScheduled = false;
            if (!_started)
                return;

            batch = _actions;
            _actions = [];
        }

        foreach (var action in batch)
        {
            action();
        }
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        lock (_synch)
        {
            _disposed = true;
            _started = false;
            _actions = [];
        }
        _pending.Dispose();
    }
}

/*
 * Runs scheduled actions synchronously on the calling thread, so Start, Stop and Dispose have
 * nothing to manage.
 */
using Jalrenor.Gui.Common.Services;

namespace Jalrenor.Tests.Support;

/// <summary>Runs scheduled UI work at once.</summary>
public class ImmediateDispatcherExecutionService : IDispatcherExecutionService
{
    public void Schedule(Action action) => action();

    public void Start()
    {
    }

    public void Stop()
    {
    }

    public void Dispose()
    {
    }
}

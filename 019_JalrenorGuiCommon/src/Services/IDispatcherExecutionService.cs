namespace Jalrenor.Gui.Common.Services;

/// <summary>
/// A queue of UI work. Work scheduled while stopped waits for Start; Stop drops what is waiting.
/// </summary>
public interface IDispatcherExecutionService : IDisposable
{
    void Schedule(Action action);

    void Start();

    void Stop();
}

using System.Reactive.Subjects;

namespace Jalrenor.Gui.Common.Services;

/// <summary>
/// Takes the named mutex of the application (IJalrenorApplicationRunService.MutexInstanceName)
/// and holds it for the life of the process.
/// </summary>
public sealed class MutexInstance : IMutexInstance, IDisposable
{
    private readonly BehaviorSubject<bool?> _status = new(null);
    private readonly Mutex _mutex;

    public MutexInstance(IJalrenorApplicationRunService jalrenorApplicationRunService)
    {
        _mutex = new Mutex(true, jalrenorApplicationRunService.MutexInstanceName, out var createdNew);
        _status.OnNext(createdNew);
    }

    public IObservable<bool?> Status => _status;

    public void Dispose()
    {
        _mutex.Dispose();
        _status.Dispose();
    }
}

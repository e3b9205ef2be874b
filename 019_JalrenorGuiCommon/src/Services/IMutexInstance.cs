namespace Jalrenor.Gui.Common.Services;

public interface IMutexInstance
{
    /// <summary>
    /// Null until known; then true for the first running instance, false when another instance
    /// already holds the mutex.
    /// </summary>
    IObservable<bool?> Status { get; }
}

/*
 * UpdateProgress pushes progress arguments, and the Progress observable streams them to
 * subscribers.
 */
namespace Jalrenor.Gui.Dashboard.Common.Services;

public interface IProgressUpdateService : IDisposable {
    void UpdateProgress(ProgressUpdateArgs args);

    IObservable<ProgressUpdateArgs> Progress { get; }
}

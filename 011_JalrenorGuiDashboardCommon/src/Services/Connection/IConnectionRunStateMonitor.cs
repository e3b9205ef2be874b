/*
 * Disposable monitor streaming SystemRunConnectState values while the connection is running.
 */
namespace Jalrenor.Gui.Dashboard.Common.Services.Connection;

public interface IConnectionRunStateMonitor : IDisposable {
    IObservable<SystemRunConnectState> RunState { get; }
}

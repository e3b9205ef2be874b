/*
 * Disposable monitor with two streams: startup failure arguments and startup connect state
 * changes.
 */
namespace Jalrenor.Gui.Dashboard.Common.Services.Connection;

public interface IConnectionStartupMonitor : IDisposable {
    IObservable<SystemStartupErrorArgs> SystemStartupFailed { get; }
    IObservable<SystemStartupConnectState> ConnectState { get; }
}

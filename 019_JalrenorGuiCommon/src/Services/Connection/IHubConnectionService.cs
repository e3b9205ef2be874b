using System.Reactive;

namespace Jalrenor.Gui.Common.Services.Connection;

/// <summary>
/// Drives one hub connection through start-up, automatic reconnects and manual restarts, and
/// reports its states.
/// </summary>
public interface IHubConnectionService
{
    IHubConnectionClient Client { get; }

    IObservable<HubConnectionStartupArgs?> StartupState { get; }

    IObservable<HubConnectionRunState> RunState { get; }

    /// <summary>
    /// Fires after every successful connect or reconnect, so owners can renew their subscriptions.
    /// </summary>
    IObservable<Unit> Connected { get; }

    bool IsConnected { get; }

    /// <summary>
    /// True when the last start-up ended in a failure that a retry may mend.
    /// </summary>
    bool HasStartupFailed { get; }

    void Initialize(string name, string url);

    Task StartAsync();

    Task RestartConnect();
}

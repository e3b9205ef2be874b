using System.Reactive;

namespace Jalrenor.Gui.Common.Services.Connection;

/// <summary>
/// One hub connection: its handlers, its calls and its transport events.
/// </summary>
public interface IHubConnectionClient
{
    /// <summary>
    /// Builds the connection to <paramref name="url"/>; must be called once before any other member.
    /// </summary>
    void Initialize(string url);

    /// <summary>
    /// The transport was lost and automatic reconnecting has begun.
    /// </summary>
    IObservable<Exception?> Reconnecting { get; }

    IObservable<Unit> Reconnected { get; }

    /// <summary>
    /// The connection is down for good: automatic reconnecting gave up, or it was stopped.
    /// </summary>
    IObservable<Exception?> Closed { get; }

    IDisposable On(string methodName, Action handler);

    IDisposable On<T>(string methodName, Action<T> handler);

    IDisposable On<T1, T2>(string methodName, Action<T1, T2> handler);

    Task StartAsync();

    Task StopAsync();

    Task SendAsync(string methodName, object argument);
}

/*
 * Holds one SignalR connection built by the authenticated connection service and republishes its
 * Reconnecting, Reconnected and Closed events as streams. Handler registration, start, stop and
 * sends are passed to the connection unchanged.
 */
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Microsoft.AspNetCore.SignalR.Client;

namespace Jalrenor.Gui.Common.Services.Connection;

/// <summary>
/// Wraps a SignalR hub connection and turns its events into streams.
/// </summary>
public class HubConnectionClient : IHubConnectionClient
{
    private readonly IAuthenticatedHubConnectionService _authenticatedHubConnectionService;
    /// <summary>
    /// Plain subjects keep no history, so a subscriber added after an event does not see that
    /// event.
    /// </summary>
    private readonly Subject<Exception?> _reconnecting = new();
    private readonly Subject<Unit> _reconnected = new();
    private readonly Subject<Exception?> _closed = new();
    /// <summary>
    /// Set by Initialize. Every other member uses it, so calling any of them before Initialize
    /// throws a NullReferenceException.
    /// </summary>
    private HubConnection _hubConnection = null!;

    public HubConnectionClient(IAuthenticatedHubConnectionService authenticatedHubConnectionService)
    {
        _authenticatedHubConnectionService = authenticatedHubConnectionService;
    }

    public IObservable<Exception?> Reconnecting => _reconnecting.AsObservable();

    public IObservable<Unit> Reconnected => _reconnected.AsObservable();

    public IObservable<Exception?> Closed => _closed.AsObservable();

    public void Initialize(string url)
    {
        _hubConnection = _authenticatedHubConnectionService.Create(url);
        // Each handler passes the event synchronously to the subject's subscribers and then
        // returns a completed task. The connection id that Reconnected receives is dropped.
        _hubConnection.Reconnecting += exception =>
        {
            _reconnecting.OnNext(exception);
            return Task.CompletedTask;
        };
        _hubConnection.Reconnected += _ =>
        {
            _reconnected.OnNext(Unit.Default);
            return Task.CompletedTask;
        };
        _hubConnection.Closed += exception =>
        {
            _closed.OnNext(exception);
            return Task.CompletedTask;
        };
    }

    /// <summary>
    /// Each On returns a handle; disposing the handle removes that handler from the connection.
    /// </summary>
    public IDisposable On(string methodName, Action handler) => _hubConnection.On(methodName, handler);

    public IDisposable On<T>(string methodName, Action<T> handler) => _hubConnection.On(methodName, handler);

    public IDisposable On<T1, T2>(string methodName, Action<T1, T2> handler) => _hubConnection.On(methodName, handler);

    public Task StartAsync() => _hubConnection.StartAsync();

    public Task StopAsync() => _hubConnection.StopAsync();

    public Task SendAsync(string methodName, object argument) => _hubConnection.SendAsync(methodName, argument);
}

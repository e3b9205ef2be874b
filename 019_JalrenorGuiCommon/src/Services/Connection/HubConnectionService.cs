/*
 * Turns one hub client's start, reconnect, close and "ConnectionsExceeded" events into run states
 * and start-up reports, which it keeps in two injected state services and exposes as observables.
 * Initialize must run first: it creates the logger, builds the client and hooks its events.
 * StartAsync makes the first start and any start-up retry, while RestartConnect is the manual
 * restart, which counts consecutive failures. Every successful start, restart or reconnect passes
 * through OnConnected, which emits Connected.
 */
using System.Net.Http;
using System.Net;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.DataContracts.Configuration;
using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.Common.Services.Connection;

/// <summary>
/// Start-up: Connecting, then Connected, a fatal error (401, 403, 426 from the backend) or a retryable
/// failure. Running: a lost transport goes Reconnecting, then Reconnected and Connected, or, once the
/// retry policy gives up, ConnectionLost. A manual restart goes Connecting, then Connected or
/// ConnectionLost, and OutOfRetries after the configured number of failed restarts.
/// </summary>
public class HubConnectionService : IHubConnectionService
{
    private const string ConnectionsExceededMethod = "ConnectionsExceeded";

    private readonly IHubConnectionStartupStateService _startupStateService;
    private readonly IHubConnectionRunStateService _runStateService;
    private readonly IConfigProvider _configProvider;
    private readonly ILoggerFactory _loggerFactory;
    /// <summary>
    /// Fed only by OnConnected, so subscribers such as AdminApiHubConnection hear of every start,
    /// restart and reconnect alike.
    /// </summary>
    private readonly Subject<Unit> _connected = new();
    /// <summary>
    /// Assigned in Initialize, so no start or client event may come before it.
    /// </summary>
    private ILogger _log = null!;
    /// <summary>
    /// Counts consecutive failed manual restarts; a successful restart resets it to zero.
    /// </summary>
    private int _failedRestarts;
    /// <summary>
    /// Set by OnConnectionsExceeded and never cleared here, so from then on manual restarts are
    /// skipped and a close reports ConnectionsExceeded.
    /// </summary>
    private bool _connectionsExceeded;

    public HubConnectionService(IHubConnectionClient client,
                                IHubConnectionStartupStateService startupStateService,
                                IHubConnectionRunStateService runStateService,
                                IConfigProvider configProvider,
                                ILoggerFactory loggerFactory)
    {
        Client = client;
        _startupStateService = startupStateService;
        _runStateService = runStateService;
        _configProvider = configProvider;
        _loggerFactory = loggerFactory;
    }

    public IHubConnectionClient Client { get; }

    public IObservable<HubConnectionStartupArgs?> StartupState => _startupStateService.StartupState;

    public IObservable<HubConnectionRunState> RunState => _runStateService.RunState;

    public IObservable<Unit> Connected => _connected.AsObservable();

    /// <summary>
    /// Connecting, Reconnecting and every failure or closed state count as not connected.
    /// </summary>
    public bool IsConnected =>
        _runStateService.Current is HubConnectionRunState.Started or HubConnectionRunState.Connected or HubConnectionRunState.Reconnected;

    /// <summary>
    /// Fatal failures are left out, because a retry cannot mend them.
    /// </summary>
    public bool HasStartupFailed => _startupStateService.Current is { ConnectingState: HubConnectingState.Failed, IsFatalError: false };

    public void Initialize(string name, string url)
    {
        _log = _loggerFactory.Create($"{GetType().Name}.{name}");
        // The client is built before its events are subscribed, as IHubConnectionClient requires.
        Client.Initialize(url);
        Client.Reconnecting.Subscribe(OnReconnecting);
        Client.Reconnected.Subscribe(_ => OnReconnected());
        Client.Closed.Subscribe(OnClosed);
        Client.On(ConnectionsExceededMethod, OnConnectionsExceeded);
    }

    /// <summary>
    /// A retry reports no start-up state until it has a result, so the other hub's earlier failure
    /// is not reported again while this one connects.
    /// </summary>
    public async Task StartAsync()
    {
        // The first start finds Current null and reports Connecting; a retry finds the earlier
        // report and sends NotSet instead.
        _startupStateService.SetState(new HubConnectionStartupArgs(_startupStateService.Current == null ? HubConnectingState.Connecting : HubConnectingState.NotSet));
        _runStateService.SetState(HubConnectionRunState.Connecting);

        try
        {
            await Client.StartAsync().ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            var fatalError = GetFatalError(ex);
            _log.Error($"Start failed [{fatalError}] : {ex.Message}");
            _runStateService.SetState(HubConnectionRunState.FailedTryConnect);
            // A status code that maps to a fatal error gives a fatal report with the message;
            // anything else gives a plain Failed report, which HasStartupFailed picks up for a
            // retry.
            _startupStateService.SetState(fatalError == FatalHubConnectionError.None
                                              ? new HubConnectionStartupArgs(HubConnectingState.Failed)
                                              : new HubConnectionStartupArgs(fatalError, ex.Message));
            return;
        }

        // The run state and Connected go out before the start-up report of Connected.
        OnConnected();
        _startupStateService.SetState(new HubConnectionStartupArgs(HubConnectingState.Connected));
    }

    /// <summary>
    /// While the automatic reconnect is still running the restart leaves it to finish.
    /// </summary>
    public async Task RestartConnect()
    {
        // After the backend has refused connections, a restart would only be refused again.
        if (_runStateService.Current == HubConnectionRunState.Reconnecting || _connectionsExceeded)
        {
            return;
        }

        _runStateService.SetState(HubConnectionRunState.Connecting);

        try
        {
            await Client.StartAsync().ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            _failedRestarts++;
            _log.Error($"Restart {_failedRestarts} failed : {ex.Message}");
            // With MaxManualRestarts at 3, the first and second failures report ConnectionLost and
            // the third reports OutOfRetries.
            _runStateService.SetState(_failedRestarts >= _configProvider.Configuration.MaxManualRestarts
                                          ? HubConnectionRunState.OutOfRetries
                                          : HubConnectionRunState.ConnectionLost);
            return;
        }

        _failedRestarts = 0;
        OnConnected();
    }

    private void OnConnected()
    {
        _log.Info("Connected");
        _runStateService.SetState(HubConnectionRunState.Connected);
        _connected.OnNext(Unit.Default);
    }

    private void OnReconnecting(Exception? exception)
    {
        _log.Warn($"Reconnecting : {exception?.Message}");
        _runStateService.SetState(HubConnectionRunState.Reconnecting);
    }

    private void OnReconnected()
    {
        _log.Info("Reconnected");
        _runStateService.SetState(HubConnectionRunState.Reconnected);
        // Subscribers see Reconnected and then Connected, and Connected fires as it does after a
        // fresh start.
        OnConnected();
    }

    private void OnClosed(Exception? exception)
    {
        _log.Warn($"Closed : {exception?.Message}");
        // A close that follows a connections-exceeded message is reported as ConnectionsExceeded,
        // not as a lost connection.
        _runStateService.SetState(_connectionsExceeded ? HubConnectionRunState.ConnectionsExceeded : HubConnectionRunState.ConnectionLost);
    }

    /// <summary>
    /// The backend refuses more connections for this user: stop instead of reconnecting. The stop
    /// runs apart from the handler, which cannot wait for its own connection to close.
    /// </summary>
    private void OnConnectionsExceeded()
    {
        _log.Error("Connections exceeded");
        _connectionsExceeded = true;
        _ = Task.Run(Client.StopAsync);
    }

    private static FatalHubConnectionError GetFatalError(Exception exception)
    {
        // Walks the chain of inner exceptions. The first HttpRequestException that carries a
        // status code decides the result, so for example a 500 gives None and stays retryable; one
        // without a status code is passed over.
        for (var ex = exception; ex != null; ex = ex.InnerException)
        {
            if (ex is HttpRequestException { StatusCode: { } statusCode })
            {
                return statusCode switch
                {
                    HttpStatusCode.Unauthorized => FatalHubConnectionError.AccessDenied,
                    HttpStatusCode.Forbidden => FatalHubConnectionError.GroupAuthorizationFailed,
                    HttpStatusCode.UpgradeRequired => FatalHubConnectionError.ObsoleteClient,
                    _ => FatalHubConnectionError.None
                };
            }
        }

        return FatalHubConnectionError.None;
    }
}

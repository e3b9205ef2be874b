/*
 * Watches the startup states of the admin API and curve publisher connections and turns them into
 * two outputs: a one-time startup error and a stream of overall connecting states. Both pipelines
 * combine the latest non-null state from each hub into a two-element array. The error pipeline
 * fires on the first pair containing a fatal error. The connect pipeline runs until a fatal error
 * is seen or both hubs are connected, which the _isFatalError and _isConnected flags record. Both
 * results are held in BehaviorSubjects so late subscribers see the latest value.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services.Connection;
using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.Dashboard.Common.Services.Connection;

public sealed class ConnectionStartupMonitor : IConnectionStartupMonitor
{
    private readonly System.Reactive.Disposables.CompositeDisposable _disposables = new();
    private readonly ILogger _log;

    /// <summary>
    /// Starts as null, meaning no startup failure has been reported.
    /// </summary>
    private readonly BehaviorSubject<SystemStartupErrorArgs?> _systemStartupFailed = new(null);
    private readonly BehaviorSubject<SystemStartupConnectState> _connectState = new(SystemStartupConnectState.NotSet);

    private bool _isConnected;
    private bool _isFatalError;
    private bool _disposed;

    public ConnectionStartupMonitor(IAdminApiConnectionService adminApiConnectionService, 
                                    ICurvePublisherConnectionService curvePublisherConnectionService, 
                                    ILoggerFactory loggerFactory)
    {
        _log = loggerFactory.Create(GetType().Name);

        IObservable<HubConnectionStartupArgs?> adminApiConnection = adminApiConnectionService.StartupState.Where(state => state != null);
        IObservable<HubConnectionStartupArgs?> curvePublisherConnection = curvePublisherConnectionService.StartupState.Where(state => state != null);

        // Take(1) limits error reporting to the first pair where either hub is fatal, even if
        // later pairs carry different errors.
        adminApiConnection.CombineLatest(curvePublisherConnection, (a, c) => new[] { a, c })
                          .Where(states => Array.Exists(states, hubState => hubState.IsFatalError))
                          .Take(1)
                          .Do(LogError)
                          .Select(GetSystemStartupError)
                          .Subscribe(OnSystemStartupError)
                          .AddTo(_disposables);

        adminApiConnection.CombineLatest(curvePublisherConnection, (a, c) => new[] { a, c })
                          .Where(states => !_isConnected && !_isFatalError && Array.TrueForAll(states, hubState => !hubState.IsFatalError && hubState.ConnectingState != HubConnectingState.NotSet))
                          .Do(LogInfo)
                          .Select(GetSystemStartupConnectState)
                          .Subscribe(OnSystemStartupConnectState)
                          .AddTo(_disposables);
    }

    [ExcludeFromCodeCoverage]
    ~ConnectionStartupMonitor()
    {
        Dispose(false);
    }

    public IObservable<SystemStartupErrorArgs?> SystemStartupFailed => _systemStartupFailed.AsObservable();

    public IObservable<SystemStartupConnectState> ConnectState => _connectState.AsObservable();

    /// <summary>
    /// The message is the first non-empty error message from either hub. The error kind is picked
    /// by precedence, so if one hub reports ObsoleteClient and the other AccessDenied, the result
    /// is ApiAuthenticationFailed. Anything not matched, including a fatal error outside these
    /// four, becomes UnexpectedError.
    /// </summary>
    private static SystemStartupErrorArgs GetSystemStartupError(HubConnectionStartupArgs[] startupArgs)
    {
        string? message = startupArgs.Select(args => args.ErrorMessage).FirstOrDefault(message => !string.IsNullOrEmpty(message));

        if (Array.Exists(startupArgs, s => s.FatalError == FatalHubConnectionError.AccessDenied))
        {
            return new SystemStartupErrorArgs(SystemStartupError.ApiAuthenticationFailed, message!);
        }

        if (Array.Exists(startupArgs, s => s.FatalError == FatalHubConnectionError.NamedPipesConnectionFailure))
        {
            return new SystemStartupErrorArgs(SystemStartupError.SingleSignOnFailed, message!);
        }

        if (Array.Exists(startupArgs, s => s.FatalError == FatalHubConnectionError.ObsoleteClient))
        {
            return new SystemStartupErrorArgs(SystemStartupError.ObsoleteClient, message!);
        }

        if (Array.Exists(startupArgs, s => s.FatalError == FatalHubConnectionError.GroupAuthorizationFailed))
        {
            return new SystemStartupErrorArgs(SystemStartupError.AuthorizationFailed, message!);
        }

        return new SystemStartupErrorArgs(SystemStartupError.UnexpectedError, message!);
    }

    private SystemStartupConnectState GetSystemStartupConnectState(HubConnectionStartupArgs[] states)
    {
        // A Failed state on either hub outranks everything, so Connected plus Failed gives
        // HttpFailed; Connected plus Connecting gives Connecting.
        if (Array.Exists(states, s => s.ConnectingState == HubConnectingState.Failed))
        {
            return SystemStartupConnectState.HttpFailed;
        }

        if (Array.TrueForAll(states, s => s.ConnectingState == HubConnectingState.Connected))
        {
            _isConnected = true;
            return SystemStartupConnectState.Connected;
        }

        return SystemStartupConnectState.Connecting;
    }

    private void OnSystemStartupError(SystemStartupErrorArgs error)
    {
        LogError($"OnSystemStartupError : [{error}]");
        // Setting this flag stops the connect pipeline from emitting any further states.
        _isFatalError = true;
        _systemStartupFailed.OnNext(error);
    }

    private void OnSystemStartupConnectState(SystemStartupConnectState state)
    {
        LogInfo($"OnSystemStartupConnectState : [{state}]");
        if (state == SystemStartupConnectState.Connected)
        {
            _isConnected = true;
        }
        _connectState.OnNext(state);
    }

    private void LogError(HubConnectionStartupArgs[] states)
    {
        // Indexes 0 and 1 are the admin API and curve publisher entries, as built by the
        // CombineLatest selectors.
        _log.Error($"Fatal Error : [{states[0].FatalError}] [{states[1].FatalError}]");
    }

    private void LogError(string message)
    {
        _log.Error(message);
    }

    private void LogInfo(HubConnectionStartupArgs[] states)
    {
        _log.Info($"[{states[0].FatalError}] [{states[1].FatalError}]");
    }

    private void LogInfo(string message)
    {
        _log.Info(message);
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        if (_disposed)
        {
            return;
        }

        // Disposing the composite ends both subscriptions before the subjects are disposed.
        if (disposing)
        {
            _disposables.Dispose();
            _systemStartupFailed.Dispose();
            _connectState.Dispose();
        }

        _disposed = true;
    }
}

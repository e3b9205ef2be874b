/*
 * Merges the run states of the admin API and curve publisher hub connections into one system run
 * state and publishes it. Each time either connection reports a new state, the latest pair is
 * reduced by a fixed precedence and pushed to a BehaviorSubject. New subscribers therefore get the
 * current value immediately, and it starts as NotSet.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Jalrenor.Gui.Common.Extensions;
using Jalrenor.Gui.Common.Services.Connection;
using Jalrenor.Gui.Common.Services.Connection.Publication;
using Jalrenor.ServiceContracts;

namespace Jalrenor.Gui.Dashboard.Common.Services.Connection;

public sealed class ConnectionRunStateMonitor : IConnectionRunStateMonitor
{
    private readonly IDisposable _disposable;
    private readonly ILogger _log;
    private readonly BehaviorSubject<SystemRunConnectState> _runState = new(SystemRunConnectState.NotSet);
    private bool _disposed;

    public ConnectionRunStateMonitor(IAdminApiConnectionService adminApiConnection,
        ICurvePublisherConnectionService curvePublisherConnection, ILoggerFactory loggerFactory)
    {
        _log = loggerFactory.Create(GetType().Name);

        // CombineLatest emits only after both connections have reported at least once, then on
        // every later change of either.
        _disposable = adminApiConnection.RunState
            .CombineLatest(curvePublisherConnection.RunState, (a, c) => new { AdminApiRunState = a, CurvePublisherRunState = c })
            .Subscribe(o =>
            {
                OnRunStates(o.AdminApiRunState, o.CurvePublisherRunState);
            });
    }

    [ExcludeFromCodeCoverage]
    ~ConnectionRunStateMonitor()
    {
        Dispose(false);
    }

    public IObservable<SystemRunConnectState> RunState => _runState.AsObservable();

    private void OnRunStates(HubConnectionRunState apiRunState, HubConnectionRunState curvePublisherRunState)
    {
        SystemRunConnectState runState = GetCombinedRunState(new[] { apiRunState, curvePublisherRunState });

        _log.Info($"RunStates : AdminApi [{apiRunState}] , CurvePublisher [{curvePublisherRunState}] => RunState [{runState}]");

        _runState.OnNext(runState);
    }

    /// <summary>
    /// Checks run in priority order, so a worse state on one connection wins: Connected plus
    /// Reconnecting gives Reconnecting, FailedTryConnect on either gives FailedStartup regardless
    /// of the other, and TryingToClose maps to Closed.
    /// </summary>
    private static SystemRunConnectState GetCombinedRunState(IReadOnlyList<HubConnectionRunState> states)
    {
        if (states.Any(s => s == HubConnectionRunState.FailedTryConnect))
        {
            return SystemRunConnectState.FailedStartup;
        }

        if (states.Any(s => s == HubConnectionRunState.ConnectionsExceeded))
        {
            return SystemRunConnectState.ConnectionsExceeded;
        }

        if (states.Any(s => s == HubConnectionRunState.Reconnecting))
        {
            return SystemRunConnectState.Reconnecting;
        }

        if (states.Any(s => s == HubConnectionRunState.TryingToClose))
        {
            return SystemRunConnectState.Closed;
        }

        if (states.All(s => s == HubConnectionRunState.Connected))
        {
            return SystemRunConnectState.Connected;
        }

        // Reached only when not every state is Connected, so a mix of Connected and Reconnected,
        // or both Reconnected, gives Reconnected; any other combination falls through to NotSet.
        if (states.All(s => s.In(HubConnectionRunState.Connected, HubConnectionRunState.Reconnected)))
        {
            return SystemRunConnectState.Reconnected;
        }

        return SystemRunConnectState.NotSet;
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

        // Called from the finalizer with false, so only the flag is set and the subscription is
        // left alone.
        if (disposing)
        {
            _disposable.Dispose();
        }

        _disposed = true;
    }
}

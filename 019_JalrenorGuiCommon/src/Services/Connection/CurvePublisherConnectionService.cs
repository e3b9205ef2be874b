/*
 * Gives the curve publisher hub connection's start-up and run states, its connected flag and its
 * restart. Each one is passed straight through to the connection owned by the curve publisher
 * subscriber, so both classes work on one shared connection object.
 */
using Jalrenor.Gui.Common.Services.Connection.Publication;

namespace Jalrenor.Gui.Common.Services.Connection;

/// <summary>
/// The curve publisher connection's states and restart.
/// </summary>
public class CurvePublisherConnectionService : ICurvePublisherConnectionService
{
    private readonly ICurvePublisherHubSubscriber _curvePublisherHubSubscriber;

    public CurvePublisherConnectionService(ICurvePublisherHubSubscriber curvePublisherHubSubscriber)
    {
        _curvePublisherHubSubscriber = curvePublisherHubSubscriber;
    }

    public IObservable<HubConnectionStartupArgs?> StartupState => _curvePublisherHubSubscriber.Connection.StartupState;

    public IObservable<HubConnectionRunState> RunState => _curvePublisherHubSubscriber.Connection.RunState;

    public bool IsConnected => _curvePublisherHubSubscriber.Connection.IsConnected;

    /// <summary>
    /// Returns the connection's own restart task; this class adds nothing to it.
    /// </summary>
    public Task RestartConnect() => _curvePublisherHubSubscriber.Connection.RestartConnect();
}

/*
 * Starts the admin API and curve publisher hub connections at the same time, either all of them or
 * only those whose start-up failed. The three services that are taken only as constructor
 * parameters are not stored.
 */
using Jalrenor.Gui.Common.Services.Connection.Publication;

namespace Jalrenor.Gui.Common.Services.Connection;

/// <summary>
/// The services that listen to the hubs are taken here so they exist, with their handlers, before
/// the first push arrives.
/// </summary>
public class InitializeConnectionsService : IInitializeConnectionsService
{
    private readonly IAdminApiHubConnection _adminApiHubConnection;
    private readonly ICurvePublisherHubSubscriber _curvePublisherHubSubscriber;

    public InitializeConnectionsService(IAdminApiHubConnection adminApiHubConnection,
                                        ICurvePublisherHubSubscriber curvePublisherHubSubscriber,
                                        ICurveControlService curveControlService,
                                        IPriceCurveService priceCurveService,
                                        IPriceCurveSubscriptionManager priceCurveSubscriptionManager)
    {
        _adminApiHubConnection = adminApiHubConnection;
        _curvePublisherHubSubscriber = curvePublisherHubSubscriber;
    }

    public void InitializeConnections()
    {
        // The start task is discarded, so this call returns at once without waiting for either
        // connection.
        _ = StartAll(_ => true);
    }

    /// <summary>
    /// Skips connections whose last start-up succeeded or ended in a fatal error. If none failed,
    /// the filter is empty and the task completes at once.
    /// </summary>
    public Task RetryConnect() => StartAll(connection => connection.HasStartupFailed);

    private async Task StartAll(Func<IHubConnectionService, bool> canStart)
    {
        var connections = new[] { _adminApiHubConnection.Connection, _curvePublisherHubSubscriber.Connection };
        await Task.WhenAll(connections.Where(canStart).Select(connection => connection.StartAsync())).ConfigureAwait(false);
    }
}

/*
 * Gives the admin API hub connection's start-up and run states, its connected flag and its restart
 * by passing each one straight through to the connection held by the admin hub. It adds the
 * logged-on user, which comes from the curve control service.
 */
using Jalrenor.DataContracts;

namespace Jalrenor.Gui.Common.Services.Connection;

/// <summary>
/// The admin API connection's states and restart, with the user the backend says is logged on.
/// </summary>
public class AdminApiConnectionService : IAdminApiConnectionService
{
    private readonly IAdminApiHubConnection _adminApiHubConnection;
    private readonly ICurveControlService _curveControlService;

    public AdminApiConnectionService(IAdminApiHubConnection adminApiHubConnection, ICurveControlService curveControlService)
    {
        _adminApiHubConnection = adminApiHubConnection;
        _curveControlService = curveControlService;
    }

    public IObservable<HubConnectionStartupArgs?> StartupState => _adminApiHubConnection.Connection.StartupState;

    public IObservable<HubConnectionRunState> RunState => _adminApiHubConnection.Connection.RunState;

    public bool IsConnected => _adminApiHubConnection.Connection.IsConnected;

    /// <summary>
    /// The curve control service replays this stream, so a subscriber that comes late still gets
    /// the latest user at once.
    /// </summary>
    public IObservable<User> CurrentUser => _curveControlService.CurrentUser;

    public Task RestartConnect() => _adminApiHubConnection.Connection.RestartConnect();
}

using Jalrenor.DataContracts;

namespace Jalrenor.Gui.Common.Services.Connection;

/// <summary>
/// State and control of the admin API connection.
/// </summary>
public interface IAdminApiConnectionService
{
    IObservable<HubConnectionStartupArgs?> StartupState { get; }

    IObservable<HubConnectionRunState> RunState { get; }

    bool IsConnected { get; }

    IObservable<User> CurrentUser { get; }

    Task RestartConnect();
}

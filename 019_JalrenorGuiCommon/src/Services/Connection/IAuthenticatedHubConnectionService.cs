using Microsoft.AspNetCore.SignalR.Client;

namespace Jalrenor.Gui.Common.Services.Connection;

/// <summary>
/// Builds hub connections that identify the user and the client to the backend.
/// </summary>
public interface IAuthenticatedHubConnectionService
{
    HubConnection Create(string url);
}

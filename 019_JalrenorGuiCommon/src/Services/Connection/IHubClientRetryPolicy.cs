using Microsoft.AspNetCore.SignalR.Client;

namespace Jalrenor.Gui.Common.Services.Connection;

/// <summary>
/// Delays between the automatic reconnect attempts of a hub connection.
/// </summary>
public interface IHubClientRetryPolicy : IRetryPolicy
{
}
